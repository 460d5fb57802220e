/*
 * Dialog for entering and storing the application's service keys, affiliate values and license
 * values. When the window loads, each text box is filled from the Repository using its APIKeysEnum
 * name as the setting name. On save, every box is gathered into a Setting under that same name,
 * the old settings are deleted, the new list is saved, and the dialog closes with DialogResult
 * true. Focusing some key boxes passes a matching help text to ShowMessage.Show. The enum member
 * name is the only link between a box and its stored value, so load and save must use the same
 * member for each box.
 */
using ChocalateTruffleDAL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace ChocalateTruffle
{
    /// <summary>
    /// Interaction logic for APIKeysView.xaml
    /// </summary>
    public partial class APIKeysView : Window
    {
        /// <summary>
        /// InitializeComponent creates the named text boxes declared in the XAML, and every handler
        /// below depends on them. Window_Loaded fills them afterwards.
        /// </summary>
        public APIKeysView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Shown when OpenAPIKeyBox has focus. Because this is a verbatim string, its line breaks
        /// appear as written and each doubled quote becomes a single quote in the message.
        /// </summary>
        string openAIHelpText = @"To obtain an OpenAI API access token, you need to sign up for an account and subscribe to the OpenAI GPT-3 API.

(https://platform.openai.com/account/api-keys)

 Here's how you can get an API access token:

Visit the OpenAI website at https://www.openai.com/.
Click on the ""Get started"" or ""Sign up"" button to create an account.
Follow the registration process and provide the necessary information.
Once you have created an account, navigate to the OpenAI API platform.
Subscribe to the API and review the pricing details.
Once subscribed, you will receive an API key or access token. This key is used for authentication when making API requests.
Make sure to keep your API key secure and do not share it publicly, as it grants access to your OpenAI account and usage.";

        /// <summary>
        /// Shown when PixbayAPIKeyBox has focus. It is also verbatim, so its doubled quotes display
        /// as single quotes.
        /// </summary>
        string pixbayHelpText = @"To obtain a Pixabay API key, you need to create an account on the Pixabay website and follow these steps:

Go to the Pixabay website (https://pixabay.com/) and click on the ""Sign up"" button in the top-right corner.
Fill in the required information to create your account.
Once you have created your account and logged in, click on your username in the top-right corner and select ""API Keys"" from the dropdown menu.
On the API Keys page, click on the ""Get API Key"" button.
You will be provided with your unique API key. Copy this key and securely store it.
Please note that there may be certain terms and conditions associated with using the Pixabay API, so make sure to review and adhere to them. Also, check the Pixabay documentation for any usage limits or restrictions that may apply";

        string newsdataioHelpText = @"To obtain API keys for Newsdata.io, you need to sign up for an account and subscribe to their service. Here's how you can obtain API keys from Newsdata.io:

Visit the Newsdata.io website at https://newsdata.io/.
Click on the ""Sign up"" or ""Get started"" button to create a new account.
Fill out the required information and follow the registration process.
Once you have registered and logged in to your Newsdata.io account, navigate to the API section or dashboard.
In the API dashboard, you should find the option to generate API keys.
Generate your API keys by following the instructions provided by Newsdata.io.
Once you have obtained your API keys, make sure to keep them secure and do not share them publicly.
Please note that the specific steps to obtain API keys may vary depending on the Newsdata.io platform's design and updates. It's best to refer to their official documentation or contact their support if you encounter any difficulties during the process.";

        string facebookHelpText = @"To obtain a Facebook access token, you'll need to create a Facebook app and authenticate it with the necessary permissions. Here's how you can get a Facebook access token:

Visit the Facebook Developer website at https://developers.facebook.com/.

Log in to your Facebook account or create a new one if you don't have an account already.

Go to the Facebook Developer Dashboard and click on ""My Apps"" in the top navigation menu.

Click on the ""Create App"" button or select an existing app from the list if you have one.

Provide the required details for your app, such as the display name, contact email, and other information.

Once your app is created, navigate to the ""Settings"" section of your app.

In the left sidebar, click on ""Basic"" to view the basic settings for your app.

Scroll down to the ""App Secret"" section and click on the ""Show"" button to reveal your app secret. Note down this app secret as it will be required to authenticate your app.

Next, you need to obtain a user access token with the necessary permissions. There are multiple ways to do this:

Facebook Graph API Explorer: You can use the Facebook Graph API Explorer tool to generate an access token. Go to the Graph API Explorer page, select your app from the dropdown menu, and click on the ""Get Token"" button. Follow the prompts to grant the required permissions and obtain the access token.

Facebook Login: If you want to obtain a user access token for your own Facebook account, you can implement Facebook Login in your app. This allows users to authenticate and authorize your app to access their Facebook data. You can refer to the Facebook Developer documentation for more information on implementing Facebook Login.

Once you have obtained the user access token, you can use it to make API requests on behalf of the authenticated user.

Please note that Facebook's authentication and access token generation process may evolve over time. It's best to refer to the official Facebook Developer documentation for the most up-to-date instructions and guidelines on obtaining access tokens.";

        string twitterHelpText = @"To obtain Twitter API keys and access tokens, you'll need to create a Twitter Developer account and set up a Twitter application. Here's how you can get Twitter API keys and access tokens:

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
Once generated, you'll see your access token and secret listed under the ""Access token & access token secret"" section.
Make sure to keep your API keys, secrets, access tokens, and access token secrets secure and do not share them publicly.

Please note that the process of obtaining Twitter API keys and access tokens may evolve over time. It's recommended to refer to the official Twitter Developer documentation for the most up-to-date instructions and guidelines on obtaining API keys and access tokens.";

        /// <summary>
        /// Shown for both GoogleSearchAPIBox and GoogleProgrSearchEngineIDBox, because the focus
        /// handler tests them in one branch.
        /// </summary>
        string googleNewsHelpText = @"To obtain an API key for the Google Search  API (https://developers.google.com/custom-search/v1/introduction) and programmable search engine id(https://programmablesearchengine.google.com/controlpanel/create), you'll need to create a project in the Google Cloud Console and enable the API. Here's a step-by-step guide to help you:

1. Go to the Google Cloud Console (https://console.cloud.google.com/).

2. If you don't have a project yet, click on the project dropdown menu at the top and select ""New Project"". Provide a name for your project and click on the ""Create"" button.

3. Once your project is created, make sure it's selected in the project dropdown menu.

4. Open the navigation menu on the left side and click on ""APIs & Services"" > ""Library"".

5. In the search bar, type ""Google News"" and select the ""Google News API"" from the results.

6. Click on the ""Enable"" button to enable the API for your project.

7. After enabling the API, go to the navigation menu again and click on ""APIs & Services"" > ""Credentials"".

8. On the Credentials page, click on the ""Create credentials"" button and select ""API key"" from the dropdown menu.

9. A pop-up dialog will appear, displaying your API key. Copy the API key.

10. Now paste these keys and ids in the relevant boxes here and save.

Make sure to keep your API key secure and avoid sharing it publicly or committing it to public repositories, as it provides access to your Google Cloud resources.";

        string googleProgrammableSerachEngine = @"https://programmablesearchengine.google.com/controlpanel/create";
        string googleSearchAPILink = @"https://developers.google.com/custom-search/v1/introduction";

        /// <summary>
        /// Shown when UndetectablAPIKeyBox has focus. The key is described as optional, and an
        /// empty box still goes into the save list with an empty value.
        /// </summary>
        string UndetectablHelpText = @"You can optionally use undetectable(https://undetectable.ai?fpr=AFFILIATE_ID) to automatically make the AI generated content more human like and increase your search engine ranking. Please copy the Undetectable.ai API key from your account and paste here, if you wish to use it.";

        /// <summary>
        /// Cancels without saving. The values typed into the boxes are discarded because nothing is
        /// written to the Repository.
        /// </summary>
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Setting DialogResult throws InvalidOperationException when the window was opened
                // with Show instead of ShowDialog. The empty catch lets Close run in either case.
                this.DialogResult = false;
            }
            catch
            {

            }
            // Needed when the window is not modal, because there the DialogResult assignment
            // failed and did not close the window.
            this.Close();
        }

        /// <summary>
        /// Saves the current text of all eleven boxes, each under its APIKeysEnum member name, and
        /// then closes the dialog.
        /// </summary>
        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            List<Setting> settingsList = new List<Setting>();
            settingsList.Add(new Setting { SettingName = APIKeysEnum.OpenAIAPIKey.ToString(), SettingValue = OpenAPIKeyBox.Text });
            settingsList.Add(new Setting { SettingName = APIKeysEnum.PixbayAPIKey.ToString(), SettingValue = PixbayAPIKeyBox.Text });
            settingsList.Add(new Setting { SettingName = APIKeysEnum.UndetectablAPIKey.ToString(), SettingValue = UndetectablAPIKeyBox.Text });
            settingsList.Add(new Setting { SettingName = APIKeysEnum.GoogleSearchAPIKey.ToString(), SettingValue = GoogleSearchAPIBox.Text });
            settingsList.Add(new Setting { SettingName = APIKeysEnum.GoogleProgrSearchEngineID.ToString(), SettingValue = GoogleProgrSearchEngineIDBox.Text });
            settingsList.Add(new Setting { SettingName = APIKeysEnum.AmazonAffiliateID.ToString(), SettingValue = AmazonAffiliateIDBox.Text });
            settingsList.Add(new Setting { SettingName = APIKeysEnum.AmazonAdvertisingAPIAccessKey.ToString(), SettingValue = AmazonAdvertisingAPIAccessKeyBox.Text });
            settingsList.Add(new Setting { SettingName = APIKeysEnum.AmazonAdvertisingAPISecretKey.ToString(), SettingValue = AmazonAdvertisingAPISecretKeyBox.Text });
            settingsList.Add(new Setting { SettingName = APIKeysEnum.LicenseKey.ToString(), SettingValue = ActivationKeyTextBox.Text });
            settingsList.Add(new Setting { SettingName = APIKeysEnum.LicenseText.ToString(), SettingValue = LicenseTextBox.Text });
            settingsList.Add(new Setting { SettingName = APIKeysEnum.LicensedUserEmail.ToString(), SettingValue = LicensedUserEmailBox.Text });


            // Each setting is deleted by name before the whole list is saved, so this order
            // matters. Deleting after saving would remove the values just written.
            Repository repo = new Repository();
            foreach (var item in settingsList)
            {
                repo.DeleteSetting(item.SettingName);
            }
            repo.SaveSettings(settingsList);
            try
            {
                // True tells a ShowDialog caller that the settings were saved. The catch covers
                // the non-modal case, as in CloseButton_Click.
                this.DialogResult = true;
            }
            catch
            {

            }
            this.Close();

        }

        /// <summary>
        /// Fills all eleven boxes from their stored settings, using the same names as
        /// SaveButton_Click. A box left out here would appear empty, and saving would then replace
        /// its stored value with that empty text.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Repository repo = new Repository();
            OpenAPIKeyBox.Text = repo.GetSettingValue(APIKeysEnum.OpenAIAPIKey.ToString());
            UndetectablAPIKeyBox.Text = repo.GetSettingValue(APIKeysEnum.UndetectablAPIKey.ToString());
            PixbayAPIKeyBox.Text = repo.GetSettingValue(APIKeysEnum.PixbayAPIKey.ToString());
            GoogleProgrSearchEngineIDBox.Text = repo.GetSettingValue(APIKeysEnum.GoogleProgrSearchEngineID.ToString());
            GoogleSearchAPIBox.Text = repo.GetSettingValue(APIKeysEnum.GoogleSearchAPIKey.ToString());
            AmazonAffiliateIDBox.Text = repo.GetSettingValue(APIKeysEnum.AmazonAffiliateID.ToString());
            AmazonAdvertisingAPIAccessKeyBox.Text = repo.GetSettingValue(APIKeysEnum.AmazonAdvertisingAPIAccessKey.ToString());
            AmazonAdvertisingAPISecretKeyBox.Text = repo.GetSettingValue(APIKeysEnum.AmazonAdvertisingAPISecretKey.ToString());
            ActivationKeyTextBox.Text = repo.GetSettingValue(APIKeysEnum.LicenseKey.ToString());
            LicenseTextBox.Text = repo.GetSettingValue(APIKeysEnum.LicenseText.ToString());
            LicensedUserEmailBox.Text = repo.GetSettingValue(APIKeysEnum.LicensedUserEmail.ToString());

        }

        /// <summary>
        /// Works out the focused box from IsFocused rather than from sender, so the first matching
        /// branch wins and the two search boxes share one text. Boxes without a branch, such as the
        /// license and Amazon boxes, show no help.
        /// </summary>
        private void APIKeyBox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (OpenAPIKeyBox.IsFocused)
                ShowMessage.Show(openAIHelpText);
            else if (PixbayAPIKeyBox.IsFocused)
                ShowMessage.Show(pixbayHelpText);
            else if (GoogleSearchAPIBox.IsFocused || GoogleProgrSearchEngineIDBox.IsFocused)
                ShowMessage.Show(googleNewsHelpText);
            else if (UndetectablAPIKeyBox.IsFocused)
                ShowMessage.Show(UndetectablHelpText);

        }
    }
}
