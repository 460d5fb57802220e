/*
 * Creates or edits a social channel record through a window whose text boxes mirror the channel's
 * fields. Opening it with an existing channel copies that channel into the boxes, and
 * Window_Loaded then fills the platform list and reselects the stored platform. Picking Facebook
 * or Twitter shows a help dialog and writes a key template into the API keys box, and focusing the
 * key or prompt boxes shows format help. Saving either builds a new channel from the boxes or
 * copies the boxes onto the edited one, then hands it to a fresh Repository and closes the window.
 */
using SocialBotDAL;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;


namespace SocialBot
{
    /// <summary>
    /// Interaction logic for SocialChannelView.xaml
    /// </summary>
    public partial class SocialChannelView : Window
    {
        /// <summary>
        /// Null when the window creates a new channel. It is set only by the ChannelToEdit setter,
        /// and it decides whether saving creates or updates.
        /// </summary>
        private SocialChannel _channelToEdit;

        /// <summary>
        /// Help text shown in a dialog whenever Twitter is selected in the platform list.
        /// </summary>
        private string twitterHelpText = "To obtain Twitter API keys and access tokens, you'll need to create a Twitter Developer account and set up a Twitter application. Here's how you can get Twitter API keys and access tokens:\r\n\r\nVisit the Twitter Developer website at https://developer.twitter.com.\r\nSign in to your Twitter account or create a new one if you don't have an account already.\r\nOnce logged in, click on your profile picture at the top right corner and select \"Developer Dashboard\" from the dropdown menu.\r\nIf this is your first time accessing the Developer Dashboard, you may need to agree to the terms and complete additional steps to set up your developer account.\r\nClick on the \"Projects & Apps\" tab in the top navigation menu.\r\nClick on the \"Create App\" button or select an existing app if you have one.\r\nProvide the required information for your app, such as the name, description, and website URL.\r\nOnce your app is created, you'll be redirected to the \"Keys and tokens\" tab of your app.\r\nIn this tab, you will find your API key and secret under the \"Consumer Keys\" section. These are your Twitter API keys that you'll use to authenticate your application.\r\nScroll down to the \"Access token & access token secret\" section and click on the \"Generate\" button to generate your access token and secret. These access tokens allow your application to make authorized requests to the Twitter API on behalf of your user account or app.\r\nOnce generated, you'll see your access token and secret listed under the \"Access token & access token secret\" section.\r\nMake sure to keep your API keys, secrets, access tokens, and access token secrets secure and do not share them publicly.\r\n\r\nPlease note that the process of obtaining Twitter API keys and access tokens may evolve over time. It's recommended to refer to the official Twitter Developer documentation for the most up-to-date instructions and guidelines on obtaining API keys and access tokens. Finaly replace Twiter api keys, access keys and secrets, with your own account values.";

        public SocialChannelView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The getter copies the current box contents onto the edited channel, or onto a new one
        /// when none is set, so it changes _channelToEdit in place. The setter loads a channel into
        /// the boxes.
        /// </summary>
        private SocialChannel ChannelToEdit
        {
            get
            {
                // The name box is read only when a new object is made; an existing channel keeps
                // its ChannelName, since no later line assigns it.
                var channel = _channelToEdit ?? new SocialChannel()
                {
                    ChannelName = ChannelNameBox.Text
                };

                // With nothing selected, the platform keeps its previous value.
                if (this.PlatformComboBox.SelectedItem != null) {
                    channel.Platform = this.PlatformComboBox.SelectedItem.ToString();
                }
               
                // The remaining fields are copied unconditionally, so an empty box stores an empty
                // string.
                channel.APIKeysCommaSeparated = APIKeysTextBox.Text;
                channel.OtherPlatformPostCommand = OtherPlatformPostCommandTextBox.Text;
                channel.TitleCreationPrompt = TitleGenerationPromptTextBox.Text;
                channel.ArticleCreationPrompt = ArticleGenerationPromptTextBox.Text;
                channel.KeywordGenerationPrompt = KeywordsGenerationPromptTextBox.Text;

                return channel;
            }

            set
            {
                this._channelToEdit = value;
                ChannelNameBox.Text = value.ChannelName;
                // The setter runs from the constructor, before Window_Loaded has given the combo
                // box its items, so this selection may not take; any exception here is swallowed,
                // and Window_Loaded selects the platform again.
                try
                {
                    PlatformComboBox.SelectedItem = value.Platform;
                }
                catch
                {

                }
                APIKeysTextBox.Text = value.APIKeysCommaSeparated;
                OtherPlatformPostCommandTextBox.Text = value.OtherPlatformPostCommand;
                TitleGenerationPromptTextBox.Text= value.TitleCreationPrompt;
                ArticleGenerationPromptTextBox.Text= value.ArticleCreationPrompt;
                KeywordsGenerationPromptTextBox.Text = value.KeywordGenerationPrompt;
                
            }
        }

        /// <summary>
        /// Chaining to the parameterless constructor runs InitializeComponent first, so the setter
        /// finds its controls already created.
        /// </summary>
        public SocialChannelView(SocialChannel channelToEdit) : this()
        {
            ChannelToEdit = channelToEdit;
        }



        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            // A null _channelToEdit means the window was opened without a channel, so a new record
            // is created; otherwise the getter's copy of the boxes updates the existing one.
            if (this._channelToEdit == null)
            {
                var createChannel = new SocialChannel() { 
                    ChannelName = this.ChannelNameBox.Text 
                };

                if (this.PlatformComboBox.SelectedItem != null)
                {
                    createChannel.Platform = this.PlatformComboBox.SelectedItem.ToString();
                }
                createChannel.APIKeysCommaSeparated = APIKeysTextBox.Text;
                // The post command is kept only for the Other platform, matched in any casing; for
                // Facebook or Twitter the new channel leaves it unset.
                if (this.PlatformComboBox.SelectedItem != null && this.PlatformComboBox.SelectedItem.ToString().ToLower() == "other")
                {
                    createChannel.OtherPlatformPostCommand = OtherPlatformPostCommandTextBox.Text;
                }
                // Empty prompt boxes are skipped, so the new SocialChannel keeps whatever values
                // it is constructed with.
                if (!string.IsNullOrEmpty(TitleGenerationPromptTextBox.Text)) { 
                    createChannel.TitleCreationPrompt = TitleGenerationPromptTextBox.Text;
                }
                if (!string.IsNullOrEmpty(ArticleGenerationPromptTextBox.Text))
                {
                    createChannel.ArticleCreationPrompt = ArticleGenerationPromptTextBox.Text;
                }
                if (!string.IsNullOrEmpty(KeywordsGenerationPromptTextBox.Text))
                {
                    createChannel.KeywordGenerationPrompt = KeywordsGenerationPromptTextBox.Text;
                }

                // Each save uses its own Repository instance, and the window closes only after the
                // call returns.
                var repo = new Repository();
                repo.CreateChannel(createChannel);
                this.Close();
            }
            else
            {
                // Unlike the create path, this copies every box, including empty prompts and the
                // post command for any platform.
                var repo = new Repository();
                repo.UpdateChannel(this.ChannelToEdit);
                this.Close();
            }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The list holds three fixed strings, and a stored Platform value must equal one of
            // them exactly for the reselect below to find it.
            var datasource = new List<string>();
            datasource.Add("Facebook");
            datasource.Add("Twitter");
            datasource.Add("Other");
            this.PlatformComboBox.ItemsSource = datasource;
            // An edited channel's platform can be selected only now that the list is filled; its
            // stored keys then replace the template that the selection writes.
            if (_channelToEdit != null)
            {
                this.PlatformComboBox.SelectedItem = _channelToEdit.Platform;
                this.APIKeysTextBox.Text = _channelToEdit.APIKeysCommaSeparated;
            }
        }

        private void PlatformComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Matching uses ToLower, so any casing of the platform name counts. The help dialog is
            // modal, so the template is written only after the user closes it, and it overwrites
            // whatever keys the box held.
            if (this.PlatformComboBox.SelectedItem != null && this.PlatformComboBox.SelectedItem.ToString().ToLower()=="facebook")
            {
                var apikeystemplate = "PAGE_LINK:https://somefacebookpagedotcometc,FACEBOOK_APP_ID:Value,FACEBOOK_APP_SECRET:Value";
                ShowMessage.Show("You need to create a facebook app on https://developers.facebook.com/apps/ and then select Settings -> Basic to retrieve your app id and your app secret. Page link is the link to your facebook group or page where you wish to send your posts.");
                this.APIKeysTextBox.Text = apikeystemplate;
            }

            // Both checks run on each change, but only one can match; Other or a cleared selection
            // leaves the keys box untouched.
            if (this.PlatformComboBox.SelectedItem != null && this.PlatformComboBox.SelectedItem.ToString().ToLower() == "twitter")
            {
                var apikeystemplate = "TWITTER_API_KEY:Value,TWITTER_API_SECRET:Value,TWITTER_ACCESS_TOKEN:Value,TWITTER_ACCESS_TOKEN_SECRET:Value";
                ShowMessage.Show(this.twitterHelpText);
                this.APIKeysTextBox.Text = apikeystemplate;
            }
        }

        private void APIKeysTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // The modal reminder appears every time the box gains focus, before the user can type.
            ShowMessage.Show("Make sure you separate keys and values with a colon(:) and each pair is separated by a comma(,) example: API_KEY:Value,API_SECRET:Value");
        }

        private void TitleGenerationPromptTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Builds the help text from a lead line plus the title default in PromptDefaults, with
            // "\n\r" separating the parts.
            var samples = "";
            samples += "Example of a title generation prompt including placeholder syntax [PlaceHolderNameHereThisWillBeReplacedByValue]\n\r";
            samples+=PromptDefaults.TitlePrompt;
            ShowMessage.Show(samples);
        }

        private void ArticleGenerationPromptTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Joins four sample prompts from PromptDefaults, each after its own heading line, into
            // one dialog.
            var samples = "";
            samples += "Example of an article generation prompt including placeholder syntax [PlaceHolderNameHereThisWillBeReplacedByValue]\n\r";
            samples += PromptDefaults.ArticlePrompt;
            samples += "\n\rExample of a news article generation prompt including placeholder syntax [PlaceHolderNameHereThisWillBeReplacedByValue]\n\r";
            samples+=PromptDefaults.NewsArticlePrompt;
            samples += "\n\rExample of a tweet generation prompt including placeholder syntax [PlaceHolderNameHereThisWillBeReplacedByValue]\n\r";
            samples += PromptDefaults.TweetPrompt;
            samples += "\n\rExample of a news tweet generation prompt including placeholder syntax [PlaceHolderNameHereThisWillBeReplacedByValue]\n\r";
            samples += PromptDefaults.NewsTweetPrompt;

            ShowMessage.Show(samples);
        }

        private void KeywordsGenerationPromptTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Same pattern as the title help, using the keyword default.
            var samples = "";
            samples += "Example of a \"keywords\" generation prompt including placeholder syntax [PlaceHolderNameHereThisWillBeReplacedByValue]\n\r";
            samples += PromptDefaults.KeywordPrompt;
            ShowMessage.Show(samples);
        }
    }
}
