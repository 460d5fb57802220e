/*
 * Edits a social channel record in a window opened either empty, to create a channel, or with an
 * existing SocialChannel, whose fields the ChannelToEdit setter copies into the controls.
 * Window_Loaded fills the platform list and reselects the stored platform, and each platform
 * change shows a modal help message and may put a key template into the API keys box. Save either
 * builds a new SocialChannel from the controls and passes it to Repository.CreateChannel, or reads
 * ChannelToEdit, which writes the control values back into the edited object, and passes that to
 * UpdateChannel. Focusing a prompt box shows example prompts taken from PromptDefaults.
 */
using ChocalateTruffleDAL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ChocalateTruffle
{
    /// <summary>
    /// Interaction logic for SocialChannelView.xaml
    /// </summary>
    public partial class SocialChannelView : Window
    {

        /// <summary>
        /// Modal help shown when Twitter is selected; it also tells the user to replace the Value
        /// placeholders of the key template written into the API keys box.
        /// </summary>
        private string twitterHelpText = @"To obtain Twitter API keys and access tokens, you'll need to create a Twitter Developer account and set up a Twitter application. Here's how you can get Twitter API keys and access tokens:

Visit the Twitter Developer website at https://developer.twitter.com.
Sign in to your Twitter account or create a new one if you don't have an account already.
Once logged in, click on your profile picture at the top right corner and select ""Developer Dashboard"" from the dropdown menu.
If this is your first time accessing the Developer Dashboard, you may need to agree to the terms and complete additional steps to set up your developer account.
Click on the ""Projects & Apps"" tab in the top navigation menu.
Click on the ""Create App"" button or select an existing app if you have one.
Provide the required information for your app, such as the name, description, and website URL.
Once your app is created, you'll be redirected to the ""Keys and tokens"" tab of your app.
In this tab, you will find your API key and secret under the ""Consumer Keys"" section. These are your Twitter API keys that you'll use to authenticate your application.
Scroll down to the ""Access token & access token secret"" section and click on the ""Generate"" button to generate your access token and secret. These access tokens allow your application to make authorized requests to the Twitter API on behalf of your user account or app.
Once generated, you'll see your access token and secret listed under the ""Access token & access token secret"" section. Make sure it says ""Created with Read and Write permissions"" otherwise, you have to change these from the ""Settings"" tab. Under ""User authentication settings"" and clicking on ""Edit"" button next to ""User authentication set up"".
Grant read and write permissions and fill out required details before saving.
Regenrate the access tokens again as above.
Always keep your API keys, secrets, access tokens, and access token secrets secure and do not share them publicly.

Please note that the process of obtaining Twitter API keys and access tokens may evolve over time. It's recommended to refer to the official Twitter Developer documentation for the most up-to-date instructions and guidelines on obtaining API keys and access tokens. Finaly, replace value place holders in the suggested text with the adjacent API keys, access tokens and the secrets.";

        /// <summary>
        /// Null while a new channel is being created and set through ChannelToEdit when editing;
        /// this null test decides whether Save creates or updates, and whether a platform change
        /// may overwrite the keys box.
        /// </summary>
        private SocialChannel _channelToEdit;

        public SocialChannelView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reading copies the control values onto a channel object and returns it: the stored
        /// channel itself when editing, so reading changes it in place, or a fresh one when
        /// creating. Only a fresh channel takes its name from ChannelNameBox; an edited one keeps
        /// the name it was loaded with. Setting stores the channel and fills the controls from it.
        /// </summary>
        private SocialChannel ChannelToEdit
        {
            get
            {
                SocialChannel ch;
                if (_channelToEdit != null)
                {
                    ch = _channelToEdit;
                }
                else
                {
                    ch = new ChocalateTruffleDAL.SocialChannel();
                    ch.ChannelName = ChannelNameBox.Text;
                }

                // With nothing selected, Platform is left as it was: the stored value when
                // editing, or whatever a new SocialChannel holds.
                if (PlatformComboBox.SelectedItem != null)
                {
                    ch.Platform = PlatformComboBox.SelectedItem.ToString();
                }
                // IsChecked is a nullable bool; the null, indeterminate state is saved as false.
                if (WordPressUseXMLRPC.IsChecked.HasValue)
                {
                    ch.UseXMLRPC = WordPressUseXMLRPC.IsChecked.Value;
                }
                else
                {
                    ch.UseXMLRPC = false;
                }
                ch.APIKeysCommaSeparated = APIKeysTextBox.Text;
                ch.OtherPlatformPostCommand = OtherPlatformPostCommandTextBox.Text;
                ch.TitleCreationPrompt = TitleGenerationPromptTextBox.Text;
                ch.ArticleCreationPrompt = ArticleGenerationPromptTextBox.Text;
                ch.KeywordGenerationPrompt = KeywordsGenerationPromptTextBox.Text;
                ch.DalleImageCreationPrompt = DalleImageGenerationPromptTextBox.Text;

                return ch;
            }
            set
            {
                // Stored before any control is written, so the SelectionChanged handler raised
                // below already sees an edit in progress.
                this._channelToEdit = value;
                this.ChannelNameBox.Text = value.ChannelName;
                
                try
                {
                    // Selecting a platform can raise SelectionChanged, which shows a modal help
                    // dialog and may write a key template; the stored keys are assigned
                    // afterwards, so they replace it. While the list is still empty this selects
                    // nothing, and Window_Loaded selects the platform once the list is filled.
                    this.PlatformComboBox.SelectedItem = value.Platform;
                }
                catch
                {

                }

                // The checkbox value is set even when the chosen platform disables the box, so the
                // stored flag survives and is read back on save.
                this.WordPressUseXMLRPC.IsChecked = value.UseXMLRPC;
                this.APIKeysTextBox.Text = value.APIKeysCommaSeparated;
                this.OtherPlatformPostCommandTextBox.Text = value.OtherPlatformPostCommand;
                this.TitleGenerationPromptTextBox.Text = value.TitleCreationPrompt;
                this.ArticleGenerationPromptTextBox.Text = value.ArticleCreationPrompt;
                this.KeywordsGenerationPromptTextBox.Text = value.KeywordGenerationPrompt;
                this.DalleImageGenerationPromptTextBox.Text = value.DalleImageCreationPrompt;
            }
        }

        /// <summary>
        /// InitializeComponent must come first because the setter writes to the controls it
        /// creates.
        /// </summary>
        public SocialChannelView(SocialChannel channelToEdit)
        {
            InitializeComponent();

            this.ChannelToEdit = channelToEdit;
        }

        /// <summary>
        /// A null _channelToEdit means the window was opened to create a channel; otherwise the
        /// edited object is updated.
        /// </summary>
        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {

            if (_channelToEdit == null)
            {
                // Built directly rather than through the ChannelToEdit getter, so unlike the edit
                // path it sets the post command only for Other and each prompt only when its box
                // is non-empty.
                SocialChannel ch = new SocialChannel();
                ch.ChannelName = ChannelNameBox.Text;
                if (PlatformComboBox.SelectedItem != null)
                {
                    ch.Platform = PlatformComboBox.SelectedItem.ToString();
                }
                if (WordPressUseXMLRPC.IsChecked.HasValue)
                {
                    ch.UseXMLRPC = WordPressUseXMLRPC.IsChecked.Value;
                }
                else
                {
                    ch.UseXMLRPC = false;
                }
                ch.APIKeysCommaSeparated = APIKeysTextBox.Text;
                // The comparison is done in lower case, so the list item Other matches; for any
                // other platform the command box is ignored.
                if (this.PlatformComboBox.SelectedItem != null && this.PlatformComboBox.SelectedItem.ToString().ToLower() == "other")
                {
                    ch.OtherPlatformPostCommand = OtherPlatformPostCommandTextBox.Text;
                }

                // An empty box leaves the prompt at whatever value a new SocialChannel holds
                // instead of storing an empty string.
                if (!string.IsNullOrEmpty(TitleGenerationPromptTextBox.Text))
                {
                    ch.TitleCreationPrompt = TitleGenerationPromptTextBox.Text;
                }

                if (!string.IsNullOrEmpty(ArticleGenerationPromptTextBox.Text))
                {
                    ch.ArticleCreationPrompt = ArticleGenerationPromptTextBox.Text;
                }

                if (!string.IsNullOrEmpty(KeywordsGenerationPromptTextBox.Text))
                {
                    ch.KeywordGenerationPrompt = KeywordsGenerationPromptTextBox.Text;
                }

                if (!string.IsNullOrEmpty(DalleImageGenerationPromptTextBox.Text))
                {
                    ch.DalleImageCreationPrompt = DalleImageGenerationPromptTextBox.Text;
                }


                // The window closes right after the create call, and the return keeps the update
                // branch from also running for the same click.
                new Repository().CreateChannel(ch);
                this.Close();
                return;
            }

            // Reading ChannelToEdit here first writes the control values into the stored channel,
            // so the update receives the edited object with the user's changes.
            new Repository().UpdateChannel(this.ChannelToEdit);
            this.Close();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Runs once the window has loaded, after the constructor, so for an edited channel the
        /// platform can be selected only now that the list has items.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The order of these entries is the order shown in the combo box; the strings are also
            // what Platform stores and what the selection handler compares against after
            // lower-casing.
            List<string> platforms = new List<string>();
            platforms.Add("WordPress");
            platforms.Add("WordPressEmail");
            platforms.Add("Facebook");
            platforms.Add("Twitter");
            platforms.Add("Other"); 

            this.PlatformComboBox.ItemsSource = platforms;
            if (_channelToEdit != null)
            {
                // Selecting the stored platform raises SelectionChanged, so opening an existing
                // Facebook, Twitter, WordPress or WordPressEmail channel shows that platform's
                // help dialog; the keys box already holds the stored keys, so the template is
                // written only if those keys are empty.
                this.PlatformComboBox.SelectedItem = _channelToEdit.Platform;
            }
        }

        /// <summary>
        /// Each known platform is matched in lower case, sets whether the XML-RPC checkbox is
        /// usable, shows its help in a modal dialog that blocks until dismissed, and then may write
        /// its key template. The template replaces the keys box text whenever a channel is being
        /// created, even text already typed, but for an edited channel only when the box is empty.
        /// For example, switching a new channel from WordPress to Twitter swaps the WordPress
        /// template for the Twitter one.
        /// </summary>
        private void PlatformComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.PlatformComboBox.SelectedItem != null && this.PlatformComboBox.SelectedItem.ToString().ToLower() == "facebook")
            {
                this.WordPressUseXMLRPC.IsEnabled = false;
                // Key template in the form of KEY=Value pairs separated by commas, as the API keys
                // box help describes; the line break inside the verbatim string stays part of the
                // text.
                string fbkeysformat = @"PAGE_GROUP_ID=Value,
FACEBOOK_PAGE_ACCESSTOKEN=Value";

                ShowMessage.Show("Go to developers.facebook.com and login with your Facebook account.\r\n" +
"On the upper right corner, click “My Apps” and “Add New App”.\r\n" +
"On the pop up, enter your “Display Name” and “Contact Email” and click “Create App ID” button.\r\n" +
"Pass the security check if it pops up.\r\n" +
"Go to Graph API Explorer.\r\n" +
"On the right side, click the “Facebook App” drop-down and select the app you just created.\r\n" +
"Click the “User or Page” drop-down. Click “Get Page Access Token”.\r\n" +
"On the pop up, click “Continue as…” button. Click “OK” button.\r\n" +
"Click “User or Page” drop-down again. Under the “Page Access Token” section, click the Facebook page you want to use.\r\n" +
"Permissions below are required and must be added before generating a page access token: \r\n" +
"pages_manage_posts,\r\n" +
"publish_to_groups,\r\n" +
"user_photos\r\n" +
"user_videos,\r\n" +
"user_posts,\r\n" +
"pages_show_list,\r\n" +
"publish_to_groups,\r\n" +
"pages_read_engagement,\r\n" +
"pages_manage_posts,\r\n" +
"instagram_shopping_tag_products, add these permissions and generate the token again if not already existing.\r\n" +
"Copy (the page on which you wish to post must be selected before copying the token) the generated page access token on the “Access Token” field.\r\n" +
"Go to Access Token Debugger. Remove the value on the input box and paste the page access token you just copied.\r\n" +
"Click “Debug” button. Make sure the “App ID” says your app name. The “Type” is “Page” and the “Page ID” says the Facebook page you want to use.\r\n" +
"On the bottom part, click “Extend Access Token” button. Click “Debug” button. Copy the new page access token from the input box.\r\n" +
"Go to Access Token Converter.\r\n" +
"Paste the page access token you just copied. Click the green button.\r\n" +
"Click “Debug” button. You will see a page where “Expires” says “Never”. Copy the page access token from the input box.\r\n" +
"Done! Great job!\r\n" +
"\r\n" +
"\r\n" +
"\r\n" + "To find your Facebook Page or Group ID, you can follow these steps:\r\n" +
"\r\n" +
"Find your Facebook Page ID:\r\n" +
"\r\n" +
"Log in to Facebook and navigate to your Page.\r\n" +
"In the URL address bar of your browser, look for the numeric value after the \"facebook.com/\" part. This numeric value represents your Page ID.\r\n" +
"For example, if your Page URL is \"https://www.facebook.com/MyAwesomePage\", then your Page ID would be \"MyAwesomePage\".\r\n" +
"\r\n" +
"Find your Facebook Group ID:\r\n" +
"\r\n" +
"Log in to Facebook and navigate to your Group.\r\n" +
"In the URL address bar of your browser, look for the numeric value after the \"groups/\" part. This numeric value represents your Group ID.\r\n" +
"For example, if your Group URL is \"https://www.facebook.com/groups/MyAwesomeGroup\", then your Group ID would be \"MyAwesomeGroup\".\r\n" +
"\r\n" +
"Alternatively, you can also find your Facebook Page or Group ID using the Graph API Explorer:\r\n" +
"\r\n" +
"Visit the Facebook Graph API Explorer at https://developers.facebook.com/tools/explorer/.\r\n" +
"Ensure you are logged in with the Facebook account that has access to the Page or Group.\r\n" +
"In the Graph API Explorer, select your application from the \"Application\" dropdown menu.\r\n" +
"Enter me in the \"GET\" field and select the appropriate endpoint based on whether you want to find the Page or Group ID.\r\n" +
"To find the Page ID, use the endpoint me/accounts and click the \"Submit\" button.\r\n" +
"To find the Group ID, use the endpoint me/groups and click the \"Submit\" button.\r\n" +
"In the response, you will see a list of Pages or Groups associated with your account, along with their respective IDs.\r\n" +
"Note: If you are an administrator or have the necessary permissions for the Page or Group, you should be able to retrieve the ID using these methods.");

                // For an edited Facebook channel with stored keys, the box is non-empty and
                // _channelToEdit is set, so the stored keys stay.
                if (string.IsNullOrEmpty(APIKeysTextBox.Text) || _channelToEdit == null)
                {
                    APIKeysTextBox.Text = fbkeysformat;
                }

            }
            else if (this.PlatformComboBox.SelectedItem != null && this.PlatformComboBox.SelectedItem.ToString().ToLower() == "twitter")
            {
                this.WordPressUseXMLRPC.IsEnabled = false;
                string tweetkeysFormat = @"TWITTER_API_KEY=Value,
TWITTER_API_SECRET=Value,
TWITTER_ACCESS_TOKEN=Value,
TWITTER_ACCESS_TOKEN_SECRET=Value";

                ShowMessage.Show(twitterHelpText);
                if (string.IsNullOrEmpty(APIKeysTextBox.Text) || _channelToEdit == null)
                {
                    APIKeysTextBox.Text = tweetkeysFormat;
                }

            }
            else if (this.PlatformComboBox.SelectedItem != null && this.PlatformComboBox.SelectedItem.ToString().ToLower() == "wordpress")
            {
                // WordPress is the only platform that enables the XML-RPC checkbox; disabling it
                // elsewhere does not clear its check mark, and both save paths read IsChecked
                // regardless.
                this.WordPressUseXMLRPC.IsEnabled = true;
                ShowMessage.Show(@"Make sure your Worpress plan allows Rest API access. It may also require you to install related plugins. Post categories should also be created before hand. XML-RPC must also be enabled on your Wordpress website also, if you wish to use it.");
                // The angle-bracketed values and the leading spaces on the continuation lines
                // become part of the keys box text exactly as written.
                string wordpresskeysformat = @"WORDPRESS_URL=<http://example.com>,
 WORDPRESS_CATEGORY=<post_category>,
 WORDPRESS_USERNAME=<your_username>, 
 WORDPRESS_PASSWORD=<your_password>";

                if (string.IsNullOrEmpty(APIKeysTextBox.Text) || _channelToEdit == null)
                {
                    APIKeysTextBox.Text = wordpresskeysformat;
                }

            }
            else if (this.PlatformComboBox.SelectedItem != null && this.PlatformComboBox.SelectedItem.ToString().ToLower() == "wordpressemail")
            {
                this.WordPressUseXMLRPC.IsEnabled = false;
                ShowMessage.Show("We suggest you to create two separate email accounts. One from which you would send posts and another where your wordpress site will check for new posts(SEND_TO_EMAIL should have this email address value). You must also change your wordpress settings to check mailbox of SEND_TO_EMAIL");
                // Unlike the other templates, this one carries sample values rather than Value
                // placeholders, and SEND_TO_EMAIL is the address the help text says the site
                // should check.
                string wordpressemailkeysformat = @"WORDPRESS_CATEGORY=BlogCategory,
SEND_TO_EMAIL=mysecretemail@mywrodpresssite.com,
SMTP_HOST=smtp.gmail.com,
SMTP_USERNAME=example@gmail.com,
SMTP_PASSWORD=mygmailpassword,
SMTP_USESSL=true,
SMTP_PORT=465";

                if (string.IsNullOrEmpty(APIKeysTextBox.Text) || _channelToEdit == null)
                {
                    APIKeysTextBox.Text = wordpressemailkeysformat;
                }

            }
            else
            {
                // Other, or no selection, only disables the checkbox: no help is shown and the
                // keys box is left untouched.
                this.WordPressUseXMLRPC.IsEnabled = false;
            }


        }

        /// <summary>
        /// Shown each time the keys box gains focus, restating the KEY=Value,KEY=Value format that
        /// the templates follow.
        /// </summary>
        private void APIKeysTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            ShowMessage.Show("Make sure you separate keys and values with a equals(=) and each pair is separated by a comma(,) example: API_KEY=Value,API_SECRET=Value");
        }

        private void TitleGenerationPromptTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // The example is the default title prompt from PromptDefaults, placed after a newline
            // and a carriage return.
            ShowMessage.Show(@"Example of a title generation prompt including placeholder syntax [PlaceHolderNameHereThisWillBeReplacedByValue]" + '\n' + '\r' + PromptDefaults.TitlePrompt);
        }

        private void ArticleGenerationPromptTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Four defaults are shown in one dialog (article, news article, tweet and news tweet),
            // each under its own heading line.
            ShowMessage.Show(@"Example of an article generation prompt including placeholder syntax [PlaceHolderNameHereThisWillBeReplacedByValue]" + '\n' + '\r' + PromptDefaults.ArticlePrompt + '\n' + '\r' +
                @"Example of a news article generation prompt including placeholder syntax [PlaceHolderNameHereThisWillBeReplacedByValue]" + '\n' + '\r' + PromptDefaults.NewsArticlePrompt + '\n' + '\r' +
                @"Example of a tweet generation prompt including placeholder syntax [PlaceHolderNameHereThisWillBeReplacedByValue]" + '\n' + '\r' + PromptDefaults.TweetPrompt + '\n' + '\r' +
                @"Example of a news tweet generation prompt including placeholder syntax [PlaceHolderNameHereThisWillBeReplacedByValue]" + '\n' + '\r' + PromptDefaults.NewsTweetPrompt);
        }

        private void KeywordsGenerationPromptTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            ShowMessage.Show(@"Example of a ""keywords"" generation prompt including placeholder syntax [PlaceHolderNameHereThisWillBeReplacedByValue]" + '\n' + '\r' + PromptDefaults.KeywordPrompt);
        }

        private void DalleImageGenerationPromptTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // As with the other prompt boxes, this help appears on every focus and blocks until it
            // is dismissed.
            ShowMessage.Show(@"Example of a ""Dalle Image"" generation prompt including placeholder syntax [generatedtitle]. Dalle images expire in an hour, post them pefore expiry." + '\n' + '\r' + PromptDefaults.DalleImagePrompt);
        }
    }
}
