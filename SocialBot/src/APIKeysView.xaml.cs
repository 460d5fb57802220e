/*
 * Lets the user edit the stored API keys and license details in a dialog window. When the window
 * loads, each text box is filled from the settings repository under an APIKeysEnum name. Saving
 * writes all seven boxes back under the same names and sets the dialog result, so the caller can
 * tell a save from a cancel. Focusing one of the key boxes pops up setup instructions for that
 * service. The repository is read only on load and written only on save, so edits are lost if the
 * window is closed any other way.
 */
using Microsoft.Win32;
using SocialBotDAL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using static System.Net.Mime.MediaTypeNames;
using SocialBotDAL.DAL;

namespace SocialBot
{
    /// <summary>
    /// Interaction logic for APIKeysView.xaml
    /// </summary>
    public partial class APIKeysView : Window
    {
        /// <summary>
        /// Help text shown when the OpenAI key box takes focus. The \r\n pairs give the message its
        /// paragraph breaks, so keep them if the text is edited.
        /// </summary>
        string openAIHelpText = "To obtain an OpenAI API access token, you need to sign up for an account and subscribe to the OpenAI GPT-3 API.\r\n\r\n(" +
            "https://platform.openai.com/account/api-keys)\r\n\r\n" +
            " Here's how you can get an API access token:\r\n\r\nVisit the OpenAI website at https://www.openai.com/.\r\nClick on the \"Get started\" or \"Sign up\" button to create an account.\r\nFollow the registration process and provide the necessary information.\r\nOnce you have created an account, navigate to the OpenAI API platform.\r\nSubscribe to the API and review the pricing details.\r\nOnce subscribed, you will receive an API key or access token. This key is used for authentication when making API requests.\r\nMake sure to keep your API key secure and do not share it publicly, as it grants access to your OpenAI account and usage.";
        /// <summary>
        /// Help text shown when the Pixabay key box takes focus.
        /// </summary>
        string pixbayHelpText = "To obtain a Pixabay API key, you need to create an account on the Pixabay website and follow these steps:\r\n\r\nGo to the Pixabay website (https://pixabay.com/) and click on the \"Sign up\" button in the top-right corner.\r\nFill in the required information to create your account.\r\nOnce you have created your account and logged in, click on your username in the top-right corner and select \"API Keys\" from the dropdown menu.\r\nOn the API Keys page, click on the \"Get API Key\" button.\r\nYou will be provided with your unique API key. Copy this key and securely store it.\r\nPlease note that there may be certain terms and conditions associated with using the Pixabay API, so make sure to review and adhere to them. Also, check the Pixabay documentation for any usage limits or restrictions that may apply";
        string newsdataioHelpText = "To obtain API keys for Newsdata.io, you need to sign up for an account and subscribe to their service. Here's how you can obtain API keys from Newsdata.io:\r\n\r\nVisit the Newsdata.io website at https://newsdata.io/.\r\nClick on the \"Sign up\" or \"Get started\" button to create a new account.\r\nFill out the required information and follow the registration process.\r\nOnce you have registered and logged in to your Newsdata.io account, navigate to the API section or dashboard.\r\nIn the API dashboard, you should find the option to generate API keys.\r\nGenerate your API keys by following the instructions provided by Newsdata.io.\r\nOnce you have obtained your API keys, make sure to keep them secure and do not share them publicly.\r\nPlease note that the specific steps to obtain API keys may vary depending on the Newsdata.io platform's design and updates. It's best to refer to their official documentation or contact their support if you encounter any difficulties during the process.";
        
        string facebookHelpText = "To obtain a Facebook access token, you'll need to create a Facebook app and authenticate it with the necessary permissions. Here's how you can get a Facebook access token:\r\n\r\nVisit the Facebook Developer website at https://developers.facebook.com/.\r\n\r\nLog in to your Facebook account or create a new one if you don't have an account already.\r\n\r\nGo to the Facebook Developer Dashboard and click on \"My Apps\" in the top navigation menu.\r\n\r\nClick on the \"Create App\" button or select an existing app from the list if you have one.\r\n\r\nProvide the required details for your app, such as the display name, contact email, and other information.\r\n\r\nOnce your app is created, navigate to the \"Settings\" section of your app.\r\n\r\nIn the left sidebar, click on \"Basic\" to view the basic settings for your app.\r\n\r\nScroll down to the \"App Secret\" section and click on the \"Show\" button to reveal your app secret. Note down this app secret as it will be required to authenticate your app.\r\n\r\nNext, you need to obtain a user access token with the necessary permissions. There are multiple ways to do this:\r\n\r\nFacebook Graph API Explorer: You can use the Facebook Graph API Explorer tool to generate an access token. Go to the Graph API Explorer page, select your app from the dropdown menu, and click on the \"Get Token\" button. Follow the prompts to grant the required permissions and obtain the access token.\r\n\r\nFacebook Login: If you want to obtain a user access token for your own Facebook account, you can implement Facebook Login in your app. This allows users to authenticate and authorize your app to access their Facebook data. You can refer to the Facebook Developer documentation for more information on implementing Facebook Login.\r\n\r\nOnce you have obtained the user access token, you can use it to make API requests on behalf of the authenticated user.\r\n\r\nPlease note that Facebook's authentication and access token generation process may evolve over time. It's best to refer to the official Facebook Developer documentation for the most up-to-date instructions and guidelines on obtaining access tokens.";
        string twitterHelpText = "To obtain Twitter API keys and access tokens, you'll need to create a Twitter Developer account and set up a Twitter application. Here's how you can get Twitter API keys and access tokens:\r\n\r\nVisit the Twitter Developer website at https://developer.twitter.com.\r\nSign in to your Twitter account or create a new one if you don't have an account already.\r\nOnce logged in, click on your profile picture at the top right corner and select \"Developer Dashboard\" from the dropdown menu.\r\nIf this is your first time accessing the Developer Dashboard, you may need to agree to the terms and complete additional steps to set up your developer account.\r\nClick on the \"Projects & Apps\" tab in the top navigation menu.\r\nClick on the \"Create App\" button or select an existing app if you have one.\r\nProvide the required information for your app, such as the name, description, and website URL.\r\nOnce your app is created, you'll be redirected to the \"Keys and tokens\" tab of your app.\r\nIn this tab, you will find your API key and secret under the \"Consumer Keys\" section. These are your Twitter API keys that you'll use to authenticate your application.\r\nScroll down to the \"Access token & access token secret\" section and click on the \"Generate\" button to generate your access token and secret. These access tokens allow your application to make authorized requests to the Twitter API on behalf of your user account or app.\r\nOnce generated, you'll see your access token and secret listed under the \"Access token & access token secret\" section.\r\nMake sure to keep your API keys, secrets, access tokens, and access token secrets secure and do not share them publicly.\r\n\r\nPlease note that the process of obtaining Twitter API keys and access tokens may evolve over time. It's recommended to refer to the official Twitter Developer documentation for the most up-to-date instructions and guidelines on obtaining API keys and access tokens.";

        /// <summary>
        /// Help text shared by both Google boxes. APIKeyBox_GotFocus shows it for the search API
        /// key box and for the programmable search engine id box, so it describes both values.
        /// </summary>
        string googleNewsHelpText = "To obtain an API key for the Google Search  API (https://developers.google.com/custom-search/v1/introduction) and programmable search engine id(https://programmablesearchengine.google.com/controlpanel/create), you'll need to create a project in the Google Cloud Console and enable the API. Here's a step-by-step guide to help you:\r\n\r\n1. Go to the Google Cloud Console (https://console.cloud.google.com/).\r\n\r\n2. If you don't have a project yet, click on the project dropdown menu at the top and select \"New Project\". Provide a name for your project and click on the \"Create\" button.\r\n\r\n3. Once your project is created, make sure it's selected in the project dropdown menu.\r\n\r\n4. Open the navigation menu on the left side and click on \"APIs & Services\" > \"Library\".\r\n\r\n5. In the search bar, type \"Google News\" and select the \"Google News API\" from the results.\r\n\r\n6. Click on the \"Enable\" button to enable the API for your project.\r\n\r\n7. After enabling the API, go to the navigation menu again and click on \"APIs & Services\" > \"Credentials\".\r\n\r\n8. On the Credentials page, click on the \"Create credentials\" button and select \"API key\" from the dropdown menu.\r\n\r\n9. A pop-up dialog will appear, displaying your API key. Copy the API key.\r\n\r\n10. Now paste these keys and ids in the relevant boxes here and save.\r\n\r\nMake sure to keep your API key secure and avoid sharing it publicly or committing it to public repositories, as it provides access to your Google Cloud resources.";

        string googleProgrammableSerachEngine = "https://programmablesearchengine.google.com/controlpanel/create";
        string googleSearchAPILink = "https://developers.google.com/custom-search/v1/introduction";
        public APIKeysView()
        {
            // Builds the controls from the XAML. The boxes stay empty until Window_Loaded fills
            // them from the repository.
            InitializeComponent();
        }

        /// <summary>
        /// Cancels without touching the stored settings. Setting DialogResult requires the window
        /// to have been opened with ShowDialog; false tells the caller that nothing was saved.
        /// </summary>
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Writes every box back to the repository, then closes with a true result.
        /// </summary>
        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            // Every box is included, even an empty one, so clearing a box stores an empty value
            // instead of keeping the old one. The names come from APIKeysEnum, exactly as
            // Window_Loaded reads them, so each value returns to the box it came from.
            var settings = new List<Setting>()
            {
                new Setting(){SettingName = APIKeysEnum.OpenAI.ToString(), SettingValue=OpenAPIKeyBox.Text},
                new Setting(){SettingName = APIKeysEnum.PixBay.ToString(), SettingValue=PixbayAPIKeyBox.Text},
                new Setting(){SettingName = APIKeysEnum.GoogleSearchAPI.ToString(), SettingValue=GoogleSearchAPIBox.Text},
                new Setting(){SettingName = APIKeysEnum.GoogleSearchEngineId.ToString(), SettingValue=GoogleProgrSearchEngineIDBox.Text},
                new Setting(){SettingName = APIKeysEnum.ActivationKey.ToString(), SettingValue=ActivationKeyTextBox.Text},
                new Setting(){SettingName = APIKeysEnum.ActivationKeyObject.ToString(), SettingValue=LicenseTextBox.Text},
                new Setting(){SettingName = APIKeysEnum.LicensedUserEmail.ToString(), SettingValue=LicensedUserEmailBox.Text},
            };

            var repo = new Repository();

            // Each of the seven names is deleted before the new list is written. The save is
            // therefore a delete followed by an insert, done as separate repository calls, rather
            // than an in-place update.
            foreach (var setting in settings)
            {
                repo.DeleteSetting(setting.SettingName);
            }

            // The whole list is written in one call after the loop has finished.
            repo.SaveSettings(settings);

            // true lets the caller know the stored keys may have changed and can be read again.
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Fills each box with the value stored under its APIKeysEnum name when the window opens.
        /// This mapping mirrors the list in SaveButton_Click, so adding a key means adding a box, a
        /// line here and an entry there.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            var repo = new Repository();

            OpenAPIKeyBox.Text = repo.GetSettingValue(APIKeysEnum.OpenAI.ToString());
            PixbayAPIKeyBox.Text = repo.GetSettingValue(APIKeysEnum.PixBay.ToString());
            GoogleProgrSearchEngineIDBox.Text = repo.GetSettingValue(APIKeysEnum.GoogleSearchEngineId.ToString());
            GoogleSearchAPIBox.Text = repo.GetSettingValue(APIKeysEnum.GoogleSearchAPI.ToString());
            ActivationKeyTextBox.Text = repo.GetSettingValue(APIKeysEnum.ActivationKey.ToString());
            LicenseTextBox.Text = repo.GetSettingValue(APIKeysEnum.ActivationKeyObject.ToString());
            LicensedUserEmailBox.Text = repo.GetSettingValue(APIKeysEnum.LicensedUserEmail.ToString());
        }

        /// <summary>
        /// Shared focus handler. It tests IsFocused on each box instead of reading sender, so the
        /// same method serves whichever boxes it is attached to.
        /// </summary>
        private void APIKeyBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // No flag records that the help was shown, so the message opens every time focus
            // enters the box, not just the first time.
            if (OpenAPIKeyBox.IsFocused)
            {
                ShowMessage.Show(openAIHelpText);
            }
            else if (PixbayAPIKeyBox.IsFocused)
            {
                ShowMessage.Show(pixbayHelpText);
            }
            else if (GoogleSearchAPIBox.IsFocused || GoogleProgrSearchEngineIDBox.IsFocused)
            {
                // Both Google boxes lead here, so focusing either one shows the same combined
                // instructions. The activation key, license and email boxes match no branch and
                // show nothing.
                ShowMessage.Show(googleNewsHelpText);
            }
        }
    }
}
