/*
 * Manages campaigns and their posts from one window. Selecting a grid row fills the form through
 * the CurrentCampaign or CurrentPost setter. The save and update handlers build or change Campaign
 * and Post objects from the form and store them through a new Repository, and both grids show
 * pages of twelve rows. Setting CurrentCampaign also resets post paging and reloads that
 * campaign's posts, so the selection, the form and the post grid stay in step. Loading starts the
 * license check and the two job starters, then fills the lookup combo boxes and the first campaign
 * page. Closing stops the scheduler and kills every process with this process's name, and the
 * update check compares the DAL file version with a downloaded JSON manifest.
 */
using ChocolateTruffle.ApplicationReleaseConsole;
using ChocolateTruffle.AmazonProduct;
using ChocalateTruffleDAL;
using ChocalateTruffleDAL.DAL;
using ChocalateTruffleDAL.PostingOnSocialMedia;
using ChocolateTruffleDAL;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;

using System.Diagnostics;


namespace ChocalateTruffle
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Backing field of CurrentCampaign. In this class it is assigned only through that setter,
        /// which also refreshes the form.
        /// </summary>
        Campaign _currentCampaign;
        /// <summary>
        /// Backing field of CurrentPost. It is written only through that setter, so the post text
        /// boxes follow it.
        /// </summary>
        Post _currentPost;

        /// <summary>
        /// The manifest and setup-file addresses are built from this value by plain concatenation,
        /// so it must end with a slash. Static initializers run in text order, so the two fields
        /// below see this value.
        /// </summary>
        static string baseURL = "https://updates.example/downloads/";
        static string manifestURL = baseURL + "VersionManifest.json";
        static string setupFileURL = baseURL + "SetupFiles/";
        /// <summary>
        /// The program's own folder. GetCurrentVersion joins it with the DAL file name below.
        /// </summary>
        static string currentApplicationLocation = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// The file whose version counts as the installed version in the update check.
        /// </summary>
        static string applicationToUpdateAssemblyName = "ChocolateTruffleDAL.dll";
        /// <summary>
        /// Set by Button_CheckUpdates_Click when a newer version is found. It is static, so every
        /// instance of the window shares it.
        /// </summary>
        static string newSetupFileName = string.Empty;

        /// <summary>
        /// Holds the file version read by GetCurrentVersion. It stays empty until an update check
        /// has run, or if the file has no file version.
        /// </summary>
        string _CurrentTargetVersion = string.Empty;
        /// <summary>
        /// Campaign paging is 1-based. The page-count field starts at 1, so the Next button does
        /// nothing before the first refresh.
        /// </summary>
        int _CurrentCampaignPage = 1;
        int _campaignPageCount = 1;


        public MainWindow()
        {
            // Named controls exist only after InitializeComponent, so it must run before anything
            // touches them.
            InitializeComponent();
            // Hooks the close sequence that stops jobs and ends the process.
            Closed += MainWindow_Closed;

            // Each logged message is shown at the top of the status box. Dispatcher.Invoke runs
            // the change on the UI thread, so the handler works from whichever thread raises the
            // event.
            Logger.LogEvent += (x) =>
           {
               Dispatcher.Invoke(() =>
               {
                   // Prepending keeps the newest message first. Elsewhere the status box uses the
                   // same "\n\r" separator.
                   StatusTextBlock.Text = x + "\n\r" + StatusTextBlock.Text;
               });

           };
        }

        /// <summary>
        /// Runs in this order: it awaits the scheduler stop so jobs can end, then asks WPF to shut
        /// down, then kills by name. The kill ends this process even if Shutdown leaves threads
        /// running.
        /// </summary>
        private async void MainWindow_Closed(object? sender, EventArgs e)
        {
            // The instance is checked before use so closing still works when no scheduler was
            // created.
            if(JobScheduler.Instance != null)
            {
                await JobScheduler.Instance.Stop();
            }            
            Application.Current.Shutdown();

            ForceKillCurrentApplication();
        }

        /// <summary>
        /// Matches by process name only, so every running instance with this process's name is
        /// killed, this one included. A failure for one process, such as access denied or already
        /// exited, is swallowed so the rest are still tried.
        /// </summary>
        public static void ForceKillCurrentApplication()
        {
            try
            {
                // Both sides are lowercased, so the match ignores case.
                var processName = Process.GetCurrentProcess().ProcessName.ToLower();

                // ToList takes a snapshot before any kill, so killing processes does not change
                // the sequence being looped over.
                var processesToKill = Process.GetProcesses()
                    .Where(process => process.ProcessName.ToLower() == processName)
                    .ToList();

                foreach (var process in processesToKill)
                {
                    // Each kill has its own try, so one failure does not stop the others from
                    // being tried.
                    try
                    {
                        process.Kill();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Opens the key window without a dialog. Each click creates a new window, so several can
        /// be open at once.
        /// </summary>
        private void APIKeysButton_Click(object sender, RoutedEventArgs e)
        {
            var form = new APIKeysView();
            form.Show();
        }

        /// <summary>
        /// The setter copies every campaign field into the form. Setting it to null only clears the
        /// field and leaves the form as it is, so callers that deselect clear the text boxes
        /// themselves.
        /// </summary>
        private Campaign? CurrentCampaign
        {
            get
            {
                return _currentCampaign;
            }
            set
            {

                _currentCampaign = value;
                // Only a non-null campaign fills the form and reloads its posts. A null value
                // skips the whole block, including RefreshPosts.
                if (value != null)
                {

                    CampaignTitleTextBox.Text = value.Title;
                    CampaignDescriptionTextBox.Text = value.Description;
                    StaleDaysTextBox.Text = value.StaleDays.ToString();
                    // An exception from selecting the channel is swallowed so the rest of the form
                    // still fills.
                    try
                    {
                        CampaignSocialChannelTargetCombobox.SelectedItem = value.SocialMediaTargetChannel;
                    }
                    catch { }
                    if (value.LastPostSentOn.HasValue)
                    {
                        LastPostedOnDateBox.Text = value.LastPostSentOn.Value.ToString();
                    }
                    else
                    {
                        LastPostedOnDateBox.Text = string.Empty;
                    }
                    // An empty type falls back to "Article", one of the three strings loaded into
                    // this combo in Window_Loaded. Selection compares the stored text with those
                    // strings.
                    if (!string.IsNullOrEmpty(value.CampaignType)) {
                        CampaignTypeCombobox.SelectedItem = value.CampaignType;
                    }
                    else
                    {
                        CampaignTypeCombobox.SelectedItem = "Article";
                    }
                    RewriteTheArticleCheckBox.IsChecked = value.RewriteTheArticle;
                    HumanizeTheArticleCheckBox.IsChecked = value.UseUndetectable;
                    RewriteWordCountTextBox.Text = value.RewriteArticleLengthInWords.ToString();
                    PromotionalLinksTextBox.Text = value.PromotionalLinks;
                    AutogeneratePosts.IsChecked = value.AutoGeneratePosts;
                    // Each combo assignment below has its own empty catch, so a failure in one
                    // leaves that control as it was and the rest still load.
                    try
                    {
                        PictureSourceCombo.SelectedItem = value.PictureSource;
                    }
                    catch { }
                    try
                    {
                        GenerateTitleSourceComboBox.SelectedItem = value.PostGenerationTitleSource;
                    }
                    catch { }
                    try
                    {
                        GPTModelCombo.SelectedItem = value.GPTModel;
                    }
                    catch { }
                    try
                    {
                        // The number is written with the current culture. The save handlers parse
                        // it back with float.Parse using the same culture.
                        GeneratePostTempratureTextBox.Text = value.Temprature.ToString();
                    }
                    catch { }
                    AutoGeneratePostCountTextBox.Text = value.AutoGeneratePostCount.ToString();
                    AutoGeneratePostIntervalTextBox.Text = value.AutoGenerateIntervalInMinutes.ToString();
                    AutoPostOnSocialMedia.IsChecked = value.AutoPostOnSocialMedia;
                    AutoPostIntervalTextBox.Text = value.AutoPostIntervalInMinutes.ToString();
                    // Nullable ToString gives an empty string when there is no value, so this
                    // writes the same text as the branch above.
                    LastPostedOnDateBox.Text = value.LastPostSentOn.ToString();

                    if (value.CampaignExpiresOn.HasValue)
                    {
                        CampaignExpiresOnDateBox.Text = value.CampaignExpiresOn.Value.ToString();
                    }
                    else
                    {
                        CampaignExpiresOnDateBox.Text = string.Empty;
                    }

                    // The post page goes back to 1 before the reload, so a newly selected campaign
                    // does not open on a page number left from the previous one.
                    CurrentPostPage = 1;
                    RefreshPosts();
                }
            }
        }

        /// <summary>
        /// Builds a new Campaign from the form and saves it. A field that fails to parse keeps the
        /// default that Campaign itself gives it, and some fields show a message when that happens.
        /// </summary>
        private void SaveNewButton_Click(object sender, RoutedEventArgs e)
        {

            var newCampaign = new Campaign();
            // Both starting values are overwritten, because TryParse writes 0 to its out argument
            // when it fails. The properties are assigned only on success, so a bad entry leaves
            // the Campaign default, not 1400 or 1440.
            var autoGenerateMaxPostInterval = 1400;
            var autoPostMaxPostInterval = 24 * 60; // Once every day 
            newCampaign.Title = CampaignTitleTextBox.Text;
            newCampaign.Description = CampaignDescriptionTextBox.Text;
            int days = 0;
            // An unparsable or empty stale-days box gives 0, because TryParse sets days to 0 on
            // failure and the result is stored either way.
            Int32.TryParse(StaleDaysTextBox.Text, out days);
            newCampaign.StaleDays = days;
            if (CampaignTypeCombobox.SelectedItem != null)
            {
                newCampaign.CampaignType = CampaignTypeCombobox.SelectedItem.ToString();
            }
            
            // Only a real SocialChannel is stored. With nothing selected, the campaign keeps its
            // default channel.
            if (CampaignSocialChannelTargetCombobox.SelectedItem != null && CampaignSocialChannelTargetCombobox.SelectedItem is SocialChannel)
            {
                newCampaign.SocialMediaTargetChannel = CampaignSocialChannelTargetCombobox.SelectedItem as SocialChannel;
            }
            newCampaign.PromotionalLinks = PromotionalLinksTextBox.Text;
            DateTime lastPostSentOn;
            // The date is parsed with the current culture. An empty or bad date leaves
            // LastPostSentOn unset.
            if (DateTime.TryParse(LastPostedOnDateBox.Text, out lastPostSentOn))
            {
                newCampaign.LastPostSentOn = lastPostSentOn;
            }
            DateTime expiresOn;
            if (DateTime.TryParse(CampaignExpiresOnDateBox.Text, out expiresOn))
            {
                newCampaign.CampaignExpiresOn = expiresOn;
            }
            if (AutogeneratePosts.IsChecked != null)
            {
                newCampaign.AutoGeneratePosts = (bool)AutogeneratePosts.IsChecked;
            }
            else
            {
                newCampaign.AutoGeneratePosts = false;
            }

            // When nothing is selected, SelectedItem is null and ToString throws. The empty catch
            // then leaves the property at its default.
            try
            {
                newCampaign.PictureSource = PictureSourceCombo.SelectedItem.ToString();
            }
            catch { }

            try
            {
                newCampaign.PostGenerationTitleSource = GenerateTitleSourceComboBox.SelectedItem.ToString();
            }
            catch { }

            try
            {
                newCampaign.GPTModel = GPTModelCombo.SelectedItem.ToString();
            }
            catch { }

            try
            {
                // float.Parse uses the current culture. Text that fails to parse, such as an empty
                // box, is caught and the Campaign default temperature stays.
                newCampaign.Temprature = float.Parse(GeneratePostTempratureTextBox.Text);
            }
            catch { }

            int postCount = 10;

            // The fallback has to be set again, because a failed TryParse has already set
            // postCount to 0. For example, "" gives 10, "25" gives 25 and "-3" is stored as -3,
            // since no range is checked.
            if (!Int32.TryParse(AutoGeneratePostCountTextBox.Text, out postCount)) postCount = 10;

            newCampaign.AutoGeneratePostCount = postCount;
            if (RewriteTheArticleCheckBox.IsChecked != null)
            {
                newCampaign.RewriteTheArticle = (bool)RewriteTheArticleCheckBox.IsChecked;
            }
            else
            {
                newCampaign.RewriteTheArticle = false;
            }

            if (HumanizeTheArticleCheckBox.IsChecked != null)
            {
                newCampaign.UseUndetectable = (bool)HumanizeTheArticleCheckBox.IsChecked;
            }
            else
            {
                newCampaign.UseUndetectable = false;
            }

            int wordCount = 500;

            // The word count is stored only when it parses. Otherwise the Campaign default stays,
            // and the starting 500 is never used.
            if (Int32.TryParse(RewriteWordCountTextBox.Text, out wordCount))
            {
                newCampaign.RewriteArticleLengthInWords = wordCount;
            }

            if (AutoPostOnSocialMedia.IsChecked != null)
            {
                newCampaign.AutoPostOnSocialMedia = (bool)AutoPostOnSocialMedia.IsChecked;
            }
            else
            {
                newCampaign.AutoPostOnSocialMedia = false;
            }

            // On failure the message says a default was set, and the property keeps the value
            // Campaign gives it.
            if (Int32.TryParse(AutoGeneratePostIntervalTextBox.Text, out autoGenerateMaxPostInterval))
            {
                newCampaign.AutoGenerateIntervalInMinutes = autoGenerateMaxPostInterval;
            }
            else
            {
                MessageBox.Show("Interval to auto generate posts should be a positive non decimal number. Default value set");
            }

            if (Int32.TryParse(AutoPostIntervalTextBox.Text, out autoPostMaxPostInterval))
            {
                newCampaign.AutoPostIntervalInMinutes = autoPostMaxPostInterval;
            }
            else
            {
                MessageBox.Show("Interval to auto post on social media should be a postive non decimal number. Default value set");
            }

            // An expiry box that is empty or fails to parse gives a date ten years after the
            // moment of saving. This replaces the expiry set from the same box above.
            DateTime maxDate = DateTime.Now.AddYears(10);
            if (!DateTime.TryParse(CampaignExpiresOnDateBox.Text, out maxDate)) maxDate = DateTime.Now.AddYears(10);
            newCampaign.CampaignExpiresOn = maxDate;

            // A new Repository is created for each operation. This window keeps no repository
            // between calls.
            var repo = new Repository();
            repo.CreateCampaign(newCampaign);
            // The grid reloads on its current page. Only the title, description and two date boxes
            // are then cleared, so the other fields keep their values for the next entry.
            RefreshCampaigns();
            CurrentCampaign = null;
            CampaignTitleTextBox.Text = string.Empty;
            CampaignDescriptionTextBox.Text = string.Empty;
            LastPostedOnDateBox.Text = string.Empty;
            CampaignExpiresOnDateBox.Text = string.Empty;
            CampaignTitleTextBox.Focus();
        }

        /// <summary>
        /// Changes the selected campaign object in place and then saves it, so the grid's row
        /// object already holds the new values before the refresh. Nothing happens when no campaign
        /// is selected.
        /// </summary>
        private void UpdateButton_Click(object sender, RoutedEventArgs e)
        {
            if(CurrentCampaign != null)
            {
                var campaign = CurrentCampaign;
                // TryParse overwrites this starting value. On failure the campaign keeps its
                // previous interval and a message is shown.
                var autoPostMaxPostInterval = 24 * 60; // one day        
                campaign.Title = CampaignTitleTextBox.Text;
                campaign.Description = CampaignDescriptionTextBox.Text;
                int days = 0;
                Int32.TryParse(StaleDaysTextBox.Text, out days);
                campaign.StaleDays = days;
                // Unlike saving a new campaign, this assigns whatever `as` returns. With no
                // channel selected, the campaign's channel becomes null.
                campaign.SocialMediaTargetChannel = CampaignSocialChannelTargetCombobox.SelectedItem as SocialChannel;
                campaign.PromotionalLinks = PromotionalLinksTextBox.Text;
                if (CampaignTypeCombobox.SelectedItem != null)
                {
                    campaign.CampaignType = CampaignTypeCombobox.SelectedItem.ToString();
                }

                DateTime lastPostSentOn;
                if (DateTime.TryParse(LastPostedOnDateBox.Text, out lastPostSentOn))
                {
                    campaign.LastPostSentOn = lastPostSentOn;
                }
                if (AutogeneratePosts.IsChecked != null)
                {
                    campaign.AutoGeneratePosts = (bool)AutogeneratePosts.IsChecked;
                }
                else
                {
                    campaign.AutoGeneratePosts = false;
                }

                int postCount = 10;

                // As in the save handler, a failed parse has already written 0, so 10 is set
                // again.
                if (!Int32.TryParse(AutoGeneratePostCountTextBox.Text, out postCount)) postCount = 10;

                campaign.AutoGeneratePostCount = postCount;
                // Like the value above, this is only a starting value that TryParse replaces.
                int autoGenerateMaxPostInterval = 24 * 60;
                if (Int32.TryParse(AutoGeneratePostIntervalTextBox.Text, out autoGenerateMaxPostInterval))
                {
                    campaign.AutoGenerateIntervalInMinutes = autoGenerateMaxPostInterval;
                }
                else
                {
                     MessageBox.Show("Interval to auto generate posts should be a positive non decimal number. Default value set");
                }

                // A null selection throws inside the try, and the previous value of the property
                // stays.
                try
                {
                    campaign.PictureSource = PictureSourceCombo.SelectedItem.ToString();
                }
                catch { }

                try
                {
                    campaign.PostGenerationTitleSource = GenerateTitleSourceComboBox.SelectedItem.ToString();
                }
                catch { }

                try
                {
                    campaign.GPTModel = GPTModelCombo.SelectedItem.ToString();
                }
                catch { }

                try
                {
                    campaign.Temprature = float.Parse(GeneratePostTempratureTextBox.Text);
                }
                catch { }


                if (RewriteTheArticleCheckBox.IsChecked != null)
                {
                    campaign.RewriteTheArticle = (bool)RewriteTheArticleCheckBox.IsChecked;
                }
                else
                {
                    campaign.RewriteTheArticle = false;
                }

                if (HumanizeTheArticleCheckBox.IsChecked != null)
                {
                    campaign.UseUndetectable = (bool)HumanizeTheArticleCheckBox.IsChecked;
                }
                else
                {
                    campaign.UseUndetectable = false;
                }

                int wordCount = 500;

                if (Int32.TryParse(RewriteWordCountTextBox.Text, out wordCount))
                {
                    campaign.RewriteArticleLengthInWords = wordCount;
                }

                if (AutoPostOnSocialMedia.IsChecked != null)
                {
                    campaign.AutoPostOnSocialMedia = (bool)AutoPostOnSocialMedia.IsChecked;
                }
                else
                {
                    campaign.AutoPostOnSocialMedia = false;
                }

                if (Int32.TryParse(AutoPostIntervalTextBox.Text, out autoPostMaxPostInterval))
                {
                    campaign.AutoPostIntervalInMinutes = autoPostMaxPostInterval;
                }
                else
                {
                    MessageBox.Show("Interval to auto post on social media should be a postive non decimal number. Default value set");
                }

                // An empty or bad expiry gives ten years from now, which replaces any expiry the
                // campaign had.
                DateTime maxDate = DateTime.Now.AddYears(10);
                if (!DateTime.TryParse(CampaignExpiresOnDateBox.Text, out maxDate)) maxDate = DateTime.Now.AddYears(10);
                campaign.CampaignExpiresOn = maxDate;

                var repo = new Repository();
                repo.UpdateCampaign(campaign);
                // The selection is cleared before the reload. CurrentCampaign = null does not
                // touch the form, so the boxes are cleared here by hand.
                CurrentCampaign = null;
                CampaignTitleTextBox.Text = string.Empty;
                CampaignDescriptionTextBox.Text = string.Empty;
                CampaignExpiresOnDateBox.Text = string.Empty;
                LastPostedOnDateBox.Text = string.Empty;
                CampaignTitleTextBox.Focus();
                RefreshCampaigns();

            }


        }

        /// <summary>
        /// Deletes the selected campaign at once and reloads the current campaign page.
        /// </summary>
        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            if(CurrentCampaign != null)
            {
                var repo = new Repository();
                repo.DeleteCampaign(CurrentCampaign);
                CurrentCampaign = null;
                RefreshCampaigns();
            }
        }

        /// <summary>
        /// Choosing a campaign loads it into the form and clears the post form. When the grid is
        /// emptied during a refresh its selection becomes null, which the check skips, so the
        /// previous campaign stays current.
        /// </summary>
        private void AllCampaignsDataGrid_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (AllCampaignsDataGrid.SelectedItem != null && AllCampaignsDataGrid.SelectedItem is Campaign)
            {
                CurrentCampaign = AllCampaignsDataGrid.SelectedItem as Campaign;
                CurrentPost = null;
                
            }
        }

        /// <summary>
        /// ShowDialog blocks until the channel window closes, so the refresh that follows includes
        /// a channel created there.
        /// </summary>
        private void CreateSocialChannel_Click(object sender, RoutedEventArgs e)
        {
            var channelView = new SocialChannelView();
            channelView.ShowDialog();
            RefreshChannels();
        }

        private void ExitsButton_Click(object sender, RoutedEventArgs e)
        {
            // Close raises Closed, so this button runs the same stop-and-kill sequence as closing
            // the window.
            this.Close();
            
        }

        /// <summary>
        /// Starts both job creators together and awaits them as one task. The method is async void
        /// and Window_Loaded does not wait for it, so loading goes on while they start.
        /// </summary>
        private async void RunBackgroundTasks()
        {
            await Task.WhenAll(new Task[]{
                PostGeneratorJobCreator.Start(),
                PostSenderJobCreator.Start()});
            
        }

        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // CheckLicense is not awaited. It runs up to its first await and then the rest of
            // loading goes on, so the window fills while the check is still pending.
            CheckLicense();
            RunBackgroundTasks();
            RefreshChannels();
            // The paging properties also write the page text blocks, so setting them here shows "1
            // / 1" before the first query.
            CurrentCampaignPage = 1;
            CampaignPageCount = 1;
            
            // These are plain strings. The CurrentCampaign setter selects by the stored text, and
            // later checks compare the lowercased text with spaces removed, for example "Amazon
            // Campaign" becomes "amazoncampaign".
            CampaignTypeCombobox.ItemsSource = "Article,News,Amazon Campaign".Split(",");
            GenerateTitleSourceComboBox.ItemsSource = "Campaign Title,Feed Title,Promotional Keywords".Split(',');
            PictureSourceCombo.ItemsSource = "Feed,Pixabay,Dalle".Split(',');
            GPTModelCombo.ItemsSource = "GPT_3.5Turbo,GPT_4,GPT_4_32K".Split(',');
            // Campaigns load last, after the combo lists exist, so choosing a row can select
            // matching items right away.
            RefreshCampaigns();
        }

        string CurrentTargetVersion
        {
            get { return _CurrentTargetVersion; }
            set { _CurrentTargetVersion = value; }
        }

        string? FixVersionString(string? versionString)
        {
            
            // Only a non-null blank string is replaced. A null argument passes this check and
            // reaches Split.
            if(versionString != null && string.IsNullOrEmpty(versionString.Trim()))
            {
                versionString = "0.0.0.0";
            }
            
            string fixedVersionString = versionString;
            string[] versionNumberParts = versionString.Split('.');
            // Strings with four or more parts come back unchanged, and one with more than four
            // makes the Version constructor throw, which the caller's catch reports.
            if (versionNumberParts.Length < 4)
            {
                for(int i = versionNumberParts.Length; i < 4; i++)
                {
                   
                    // A trailing dot is kept and not doubled. For example, "1.2." splits into
                    // three parts (the last one empty), so only "0" is added and the result is
                    // "1.2.0".
                    if(!fixedVersionString.EndsWith("."))
                    {
                        fixedVersionString = fixedVersionString + ".";
                    }
                    fixedVersionString = fixedVersionString + "0";
                }
            }

            return fixedVersionString;
        }

        /// <summary>
        /// Reads the installed version, downloads the manifest, finds the highest listed version,
        /// and reports it if it is newer. Every exception, from the download to version parsing,
        /// ends up in the status box.
        /// </summary>
        private void Button_CheckUpdates_Click(object sender, RoutedEventArgs e)
        {
            try
            {


                GetCurrentVersion();
                using WebClient client = new WebClient();
                // The download is synchronous on the UI thread, so the window stops responding
                // until it ends. Network and HTTP errors are thrown and caught below.
                var manifestString = client.DownloadString(manifestURL);
                if (manifestString == null || string.IsNullOrEmpty(manifestString.Trim()))
                {
                    MessageBox.Show("Could not fetch new version information.");
                    return;
                }
                // Newtonsoft.Json fills VersionManifest from the text. A manifest with no history
                // entries falls through every check and shows nothing.
                var updateResponse = JsonConvert.DeserializeObject<VersionManifest>(manifestString);

                if (updateResponse != null && updateResponse.VersionHistory != null && updateResponse.VersionHistory.Count > 0)
                {
                    var currentVersion = new Version(FixVersionString(CurrentTargetVersion));

                    // Every entry is padded and parsed, so one malformed entry throws and stops
                    // the whole check.
                    List<Version> versions = updateResponse.VersionHistory.Select(x => new Version(FixVersionString(x.VersionNumber))).ToList();
                    var newVersion = versions.Max();
                    if (newVersion != null)
                    {



                        // Finds the entry for the highest version by comparing padded strings with
                        // Version.ToString. When two entries list the same version, LastOrDefault
                        // picks the later one.
                        var newestVersionInfo = updateResponse.VersionHistory.Where(x => FixVersionString(x.VersionNumber) == newVersion.ToString()).LastOrDefault();
                        if (newestVersionInfo != null)
                        {
                            var targetVersion = new Version(newestVersionInfo.VersionNumber);

                            // Equal or older targets count as current. The message shows the
                            // installed version and the method returns before any state is
                            // changed.
                            if (currentVersion >= targetVersion)
                            {
                                MessageBox.Show("Your are using the latest version " + currentVersion);
                                return;
                            }

                            // The setup file name is kept in the static field so it survives the
                            // method.
                            newSetupFileName = newestVersionInfo.SetupFileName;

                            StatusTextBlock.Text = newestVersionInfo.Description + "\n\r" + StatusTextBlock.Text;

                            StatusTextBlock.Text = $"New version available {newestVersionInfo.VersionNumber} at {setupFileURL}{newestVersionInfo.SetupFileName}"+ "\n\r" + StatusTextBlock.Text;
                            MessageBox.Show(setupFileURL + newestVersionInfo.SetupFileName, "A new version is available!!");
                            Logger.Log($"New version download link: {setupFileURL}{newestVersionInfo.SetupFileName} \\nDescription: {newestVersionInfo.Description}");


                        }
                        else
                        {
                            MessageBox.Show("You are using the latest version!!");
                        }
                    }
                    else
                    {
                        MessageBox.Show("Cannot fetch new version information");
                    }
                }
            }
            catch (Exception ex)
            {
                // The error and stack trace go at the top of the status box, not into a message
                // box.
                StatusTextBlock.Text = $"Error : {Environment.NewLine} {ex.Message} {Environment.NewLine} {ex.StackTrace}" + "\n\r" + StatusTextBlock.Text;

            }
        }

        /// <summary>
        /// Loads the DAL assembly from the program's folder and reads its file version, not its
        /// assembly version.
        /// </summary>
        private void GetCurrentVersion()
        {
            string mainAssemblyWithVersion = System.IO.Path.Combine(currentApplicationLocation, applicationToUpdateAssemblyName);
            // LoadFrom throws when the file is missing or cannot be loaded. Update checks call
            // this inside their try, so such an error shows in the status box.
            Assembly assembly = Assembly.LoadFrom(mainAssemblyWithVersion);
            if (assembly != null)
            {
                var currentVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(assembly.Location);
                // Only a non-null file version replaces the stored value, so a file without one
                // leaves the value from earlier.
                if (currentVersionInfo.FileVersion != null)
                {
                    CurrentTargetVersion = currentVersionInfo.FileVersion;
                }

            }
        }

        private void RefreshChannels()
        {
            // Clearing ItemsSource first makes the combo drop the old list before the new one is
            // set, even if the two lists are equal.
            CampaignSocialChannelTargetCombobox.ItemsSource = null;
            // Items are shown by their ChannelName property, while SelectedItem is still the
            // SocialChannel object that the handlers test with `is`.
            CampaignSocialChannelTargetCombobox.DisplayMemberPath = "ChannelName";
            CampaignSocialChannelTargetCombobox.ItemsSource = new ChocalateTruffleDAL.Repository().GetChannels();
        }

        /// <summary>
        /// Loads one page of twelve campaigns and recomputes the page count from the total. The
        /// current page is not clamped to the new count.
        /// </summary>
        void RefreshCampaigns()
        {
           
                ChocalateTruffleDAL.Repository repository = new ChocalateTruffleDAL.Repository();
                AllCampaignsDataGrid.ItemsSource = null;
                AllCampaignsDataGrid.ItemsSource = repository.GetCampaigns(12, CurrentCampaignPage);
                // The decimal cast avoids integer division, so partial pages round up. For
                // example, 25 campaigns give 25 / 12 = 2.08, which rounds up to 3 pages.
                CampaignPageCount = (int)Math.Ceiling((decimal)repository.GetCampaignCount() / 12);
                
                // Zero campaigns give 0 pages, which is raised to 1 so the display reads "1 / 1"
                // and Next stays disabled in effect.
                if(CampaignPageCount <= 0)
                {
                    CampaignPageCount = 1;
                }
           
        }

        /// <summary>
        /// The setter mirrors the value into its text block, so code must set the property, not the
        /// field, to keep the display correct.
        /// </summary>
        public int CurrentCampaignPage
        {
            get { return _CurrentCampaignPage; }
            set
            {
                _CurrentCampaignPage = value;
                CurrentCampaingPageTextBlock.Text = value.ToString();
            }
        }

        public int CampaignPageCount
        {
            get { return _campaignPageCount; }
            set
            {
                _campaignPageCount = value;
                TotalCampaignPagesTextBloc.Text = value.ToString();
            }
        }

        private void FirstCampaingPageButton_Click(object sender, RoutedEventArgs e)
        {
            CurrentCampaignPage = 1;
            RefreshCampaigns();
            
        }

        /// <summary>
        /// Both this handler and Next clamp to the range 1 to page count, and they reload even when
        /// the page did not change.
        /// </summary>
        private void PreviousCampaignPageButton_Click(object sender, RoutedEventArgs e)
        {
            if(CurrentCampaignPage > 1)
            {
                CurrentCampaignPage--;
            }
            RefreshCampaigns();
        }

        private void NextCampaingPageButton_Click(object sender, RoutedEventArgs e)
        {
            if (CurrentCampaignPage < CampaignPageCount)
            {
                CurrentCampaignPage++;
            }
            RefreshCampaigns();

        }

        private void LastCampaingPageButton_Click(object sender, RoutedEventArgs e)
        {
            // With no campaigns the count is 1, so this goes to page 1, not page 0.
            CurrentCampaignPage = CampaignPageCount;
            RefreshCampaigns();
        }

        /// <summary>
        /// Fills the post grid with page CurrentPostPage of the current campaign, twelve rows a
        /// page, and recomputes the post page count the same way campaigns are counted.
        /// </summary>
        void RefreshPosts()
        {
            var repository = new Repository();
            AllPosts.ItemsSource = null;
            if (CurrentCampaign != null)
            {
                AllPosts.ItemsSource = repository.GetPostsForCampaigns(CurrentCampaign.ID, 12, CurrentPostPage);
                // Rounding works as for campaigns. For example, 13 posts give 2 pages, and 0 posts
                // give 0, which is raised to 1 below.
                TotalPostPagesForCurrentCampaign = (int)Math.Ceiling((decimal)repository.GetPostsCountForACampaign(CurrentCampaign.ID) / 12);
            }
            else
            {
                // With no campaign selected the grid stays empty and the post form and paging go
                // back to their start values.
                CurrentPost = null;
                CurrentPostPage = 1;
                TotalPostPagesForCurrentCampaign = 1;
            }
            if (TotalPostPagesForCurrentCampaign <= 0)
            {
                TotalPostPagesForCurrentCampaign = 1;
            }
        }

        
        /// <summary>
        /// Storing a post fills the five post text boxes, and null clears them. The form therefore
        /// always matches the selected post or shows nothing.
        /// </summary>
        private Post CurrentPost
        {
            get { return _currentPost; }
            set { _currentPost = value;

                if(value != null)
                {
                    TitleTextBox.Text = value.Title;
                    PostContentTextBox.Text = value.SocialPostContent;
                    PostImageTextBox.Text = value.SocialPostImageLink;
                    PostKeywordsTextBox.Text = value.Keywords;
                    PostURLTextBox.Text = value.PostURL;
                }
                else
                {
                    TitleTextBox.Text = string.Empty;
                    PostContentTextBox.Text = string.Empty;
                    PostImageTextBox.Text = string.Empty;
                    PostKeywordsTextBox.Text = string.Empty;
                    PostURLTextBox.Text = string.Empty;
                }
                
            }
        }

        /// <summary>
        /// Backing field for CurrentPostPage. It is 1-based and reset by the CurrentCampaign
        /// setter.
        /// </summary>
        int _currentPostPage = 1;
        int _totalPostPagesForCurrentCampaign = 1;

        int CurrentPostPage 
        {
            get { return _currentPostPage; }
            set 
            { 
                _currentPostPage = value;
                CurrentPostPageTextBlock.Text = value.ToString();
            }
        }

        int TotalPostPagesForCurrentCampaign
        {
            get { return _totalPostPagesForCurrentCampaign; }
            set
            {
                _totalPostPagesForCurrentCampaign = value;
                TotalPostsPagesTextBlock.Text = value.ToString();
            }
        }

        /// <summary>
        /// Creates a post for the selected campaign from the text boxes. Without a campaign it only
        /// shows a message and returns. The boxes are cleared afterwards, but CurrentPost is left
        /// as it was.
        /// </summary>
        private void SavePostButton_Click(object sender, RoutedEventArgs e)
        {
            if(CurrentCampaign == null)
            {
                MessageBox.Show("Please select a campaign for which you wish to create this post");
                return;
            }
            var post = new Post();
            post.Title = TitleTextBox.Text;
            post.SocialPostContent = PostContentTextBox.Text;
            post.SocialPostImageLink = PostImageTextBox.Text;
            // The post is linked to the in-memory campaign object that was selected, not to a
            // fresh copy.
            post.Campaign = CurrentCampaign;
            post.PostURL = PostURLTextBox.Text;
            post.Keywords = PostKeywordsTextBox.Text;

            var repo = new Repository();
            repo.CreatePost(post);
            TitleTextBox.Text = string.Empty;
            PostContentTextBox.Text = string.Empty;
            PostImageTextBox.Text = string.Empty;
            PostURLTextBox.Text = string.Empty;
            PostKeywordsTextBox.Text = string.Empty;
            PostContentTextBox.Focus();
            RefreshPosts();
        }

        /// <summary>
        /// Changes the selected post object in place, saves it, and then clears the selection and
        /// form. Nothing happens when no post is selected.
        /// </summary>
        private void UpdatePostButton_Click(object sender, RoutedEventArgs e)
        {
            if(CurrentPost != null)
            {
                CurrentPost.Title = TitleTextBox.Text;
                CurrentPost.SocialPostContent = PostContentTextBox.Text;
                CurrentPost.SocialPostImageLink = PostImageTextBox.Text;
                CurrentPost.PostURL = PostURLTextBox.Text;
                CurrentPost.Keywords = PostKeywordsTextBox.Text;
                var repo = new Repository();
                repo.UpdatePost(CurrentPost);
                TitleTextBox.Text = string.Empty;
                PostContentTextBox.Text = string.Empty;
                PostImageTextBox.Text = string.Empty;
                PostURLTextBox.Text = string.Empty;
                PostKeywordsTextBox.Text = string.Empty;
                PostContentTextBox.Focus();
                CurrentPost = null;
                RefreshPosts();
            }
        }

        /// <summary>
        /// Deletes every selected row, so a multi-selection removes several posts in one click.
        /// Rows that are not Post objects are skipped. The grid is reloaded even when nothing was
        /// selected.
        /// </summary>
        private void DeletePostButton_Click(object sender, RoutedEventArgs e)
        {
            if(AllPosts.SelectedItems != null && AllPosts.SelectedItems.Count > 0)
            {
                foreach(var item in AllPosts.SelectedItems)
                {
                    var post = item as Post;
                    if(post != null)
                    {
                        var repo = new Repository();
                        repo.DeletePost(post);
                    }
                }
            }
            RefreshPosts();
        }

        private void FirstPostPageButton_Click(object sender, RoutedEventArgs e)
        {
            // Both First and Previous act only above page 1, so nothing is reloaded when already
            // on the first page.
            if (CurrentPostPage > 1)
            {
                CurrentPostPage = 1;
                RefreshPosts();
            }
        }

        private void PreviousPostPageButton_Click(object sender, RoutedEventArgs e)
        {
            if (CurrentPostPage > 1)
            {
                CurrentPostPage--;
                RefreshPosts();
            }
        }

        private void NextCampaingPostButton_Click(object sender, RoutedEventArgs e)
        {
            if (CurrentPostPage < TotalPostPagesForCurrentCampaign)
            {
                CurrentPostPage++;
                RefreshPosts();
            }
        }

        private void LastCampaingPostButton_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the other post paging buttons, this always reloads, even when already on the
            // last page.
            CurrentPostPage = TotalPostPagesForCurrentCampaign;
            RefreshPosts();
        }

        /// <summary>
        /// A null selection, such as when the grid is emptied, keeps the previous post in the form.
        /// </summary>
        private void AllPosts_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (AllPosts.SelectedItem != null && AllPosts.SelectedItem is Post)
            {
                CurrentPost = AllPosts.SelectedItem as Post;
            }
        }

        /// <summary>
        /// Generates posts for the selected campaign. The title, description, links, ID and stale
        /// days come from the campaign object, while the count, type, rewrite and humanize options
        /// come from the form, so unsaved form changes affect this run.
        /// </summary>
        private async void GeneratePostButton_Click(object sender, RoutedEventArgs e)
        {
            if(CurrentCampaign != null)
            {
                int postCount = 10;

                // A bad count falls back to 10, because a failed TryParse has already written 0.
                if (!Int32.TryParse(AutoGeneratePostCountTextBox.Text, out postCount)) postCount = 10;

                bool generatePostsForArticle =  false;
                if (CampaignTypeCombobox.SelectedItem != null)
                {
                     // "Article" normalizes to "article" and sets the flag. "News" and "Amazon
                     // Campaign" do not.
                     generatePostsForArticle = CampaignTypeCombobox.SelectedItem.ToString().ToLower().Replace(" ","") == "article";
                }
                bool rewrite = false;
                bool humanize = false;
               
                if (RewriteTheArticleCheckBox.IsChecked != null)
                {
                    rewrite = (bool)RewriteTheArticleCheckBox.IsChecked;
                }
                
                if (HumanizeTheArticleCheckBox.IsChecked != null)
                {
                    humanize = (bool)HumanizeTheArticleCheckBox.IsChecked;
                }

                int rewriteWordCount = 500;

                // A bad word count falls back to 500 for this run only. Nothing is written to the
                // campaign.
                if (!Int32.TryParse(RewriteWordCountTextBox.Text, out rewriteWordCount)) rewriteWordCount = 500;


                var generator = new Generation();
                
                // Reads the saved campaign's channel platform, so the campaign must have a channel
                // with a platform. A platform of "Twitter" with spaces or capitals still matches
                // after ToLower and Trim.
                var isNotTwitter = CurrentCampaign.SocialMediaTargetChannel.Platform.ToLower().Trim() != "twitter";

                // The tenth argument is true for any type other than article, and the eleventh is
                // true only for a Twitter channel. forcePostCreation is passed as true for this
                // manual run.
                await generator.GeneratePosts(CurrentCampaign.Title, CurrentCampaign.Description, CurrentCampaign.PromotionalLinks,
                    CurrentCampaign.ID, CurrentCampaign.StaleDays, postCount, rewrite, humanize, rewriteWordCount,
                    !generatePostsForArticle, !isNotTwitter, forcePostCreation: true);

                // Reloads the current post page so the new posts show.
                RefreshPosts();
            }
        }

        /// <summary>
        /// Sends the selected post to its campaign's channel, chosen by the platform string without
        /// regard to case. The campaign and channel are read again from the repository by ID. An
        /// unknown platform or a missing channel sends nothing, but the post and campaign still get
        /// the new timestamp below.
        /// </summary>
        private async void SendPostButton_Click(object sender, RoutedEventArgs e)
        {
            if (CurrentPost == null)
            {
                return;
            }
            var repo = new Repository();
            // A campaign deleted since the post was loaded gives null here. That is logged, and
            // the method returns before anything is sent.
            var campaign = repo.GetCampaign(CurrentPost.Campaign.ID);

            if(campaign == null)
            {
                Logger.Log("Cannot send the post for campaign" + CurrentPost.Campaign.ID + " as it was not found.");
                return;
            }

            var channel = repo.GetCampaignChannel(campaign.ID);
            if (channel != null && channel.Platform != null && channel.Platform.ToLower() == "facebook")
            {
                if (CurrentPost != null)
                {
                    string postContent = CurrentPost.SocialPostContent;
                    ArticleType articleType = ArticleType.Text;
                    // A post with no content is sent as a headline with its URL in place of text.
                    if (string.IsNullOrEmpty(postContent))
                    {
                        articleType = ArticleType.HeadlineWithLink;
                        postContent = CurrentPost.PostURL;
                    }

                    // This branch passes the channel stored on the post's campaign object, not the
                    // channel just loaded. Comma-separated image links and keywords are passed as
                    // arrays, so several images can go out.
                    await FacebookPost.PostArticleOnFacebook(CurrentPost.Campaign.SocialMediaTargetChannel,
                     CurrentPost.Title,
                    postContent,
                     CurrentPost.SocialPostImageLink.Split(","),
                     CurrentPost.Keywords.Split(","),
                     articleType);

                }
            }
            else if (channel != null && channel.Platform != null && channel.Platform.ToLower() == "twitter")
            {
                // The tweet text is the title, a space and the content, and only the first image
                // link is sent.
                await ChocalateTruffleDAL.Posting.PostOnTwitter.PostTweet(channel, CurrentPost.Title + " " + CurrentPost.SocialPostContent, CurrentPost.SocialPostImageLink.Split(",").FirstOrDefault(), CurrentPost.Keywords.Split(","));
            }

            else if (channel != null && channel.Platform != null && channel.Platform.ToLower() == "wordpress")
            {
                // UseXMLRPC on the channel picks which of the two WordPress posting classes is
                // used. Both get the whole image-link string without splitting.
                if(channel.UseXMLRPC)
                {
                    await new PostOnWordpress().CreateWordPressPost(channel, CurrentPost.Title, CurrentPost.SocialPostContent, CurrentPost.SocialPostImageLink, CurrentPost.Keywords.Split(",") ,new string[] { });
                }
                else
                {
                   await new PostOnWordpressPCL().CreateWordPressPost(channel, CurrentPost.Title, CurrentPost.SocialPostContent, CurrentPost.SocialPostImageLink, CurrentPost.Keywords.Split(","), new string[] { });
                }
            }
            else if (channel != null && channel.Platform != null && channel.Platform.ToLower() == "wordpressemail")
            {
                await new PostOnWordpressThroughEmail().CreateWordPressPost(channel, CurrentPost.Title, CurrentPost.SocialPostContent, CurrentPost.SocialPostImageLink, CurrentPost.Keywords.Split(","), new string[] { });
            }
            else if (channel != null && channel.Platform != null && channel.Platform.ToLower() == "other")
            {
                // As with Twitter, only the first comma-separated image link is passed on.
                await PostOnGenericChannels.PostOnGenericChannel(channel, CurrentPost.Title, CurrentPost.SocialPostContent, CurrentPost.SocialPostImageLink.Split(",").FirstOrDefault(), CurrentPost.Keywords.Split(","));
            }
            // The same moment is stored on the post and the campaign, so the campaign's last-sent
            // date matches this post. The post is saved before the campaign.
            CurrentPost.LastPostedOn = DateTime.Now;
            campaign.LastPostSentOn = CurrentPost.LastPostedOn;
            new Repository().UpdatePost(CurrentPost);
            repo.UpdateCampaign(campaign);


        }

        /// <summary>
        /// Opens the selected channel for editing in a modal window. The list reloads afterwards
        /// whether or not a channel was selected.
        /// </summary>
        private void EditSocialChannel_Click(object sender, RoutedEventArgs e)
        {
            if (CampaignSocialChannelTargetCombobox.SelectedItem != null && CampaignSocialChannelTargetCombobox.SelectedItem is SocialChannel)
            {
                var channelView = new SocialChannelView(CampaignSocialChannelTargetCombobox.SelectedItem as SocialChannel);
                channelView.ShowDialog();
            }
            RefreshChannels();
        }

        /// <summary>
        /// Deletes the selected channel at once and reloads the list only when a channel was
        /// deleted.
        /// </summary>
        private void DeleteSocialChannel_Click(object sender, RoutedEventArgs e)
        {
            if (CampaignSocialChannelTargetCombobox.SelectedItem != null && CampaignSocialChannelTargetCombobox.SelectedItem is SocialChannel)
            {
                var repo = new Repository();
                repo.DeleteChannel(CampaignSocialChannelTargetCombobox.SelectedItem as SocialChannel);
                RefreshChannels();
            }
        }

        private void RewriteTheArticleCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// Opens a preview that mixes text box values (image, title, content, keywords) with stored
        /// post fields (URL, source title, dates), so unsaved edits in those boxes show in the
        /// preview.
        /// </summary>
        private void ViewPostButton_Click(object sender, RoutedEventArgs e)
        {
            
            // A post that was never sent shows today's date.
            DateTime lastPost = DateTime.Now.Date;
            if (CurrentPost != null)
            {
                if(CurrentPost.LastPostedOn.HasValue)
                {
                    lastPost = CurrentPost.LastPostedOn.Value;
                }

                string sourceDate = string.Empty;
                if (CurrentPost.SourceDate.HasValue)
                {
                    // Nullable ToString formats the source date with the current culture. Without
                    // a source date an empty string is passed.
                    sourceDate = CurrentPost.SourceDate.ToString();
                }

                var postViewer = new PostViewer(
                    ChocalateTruffleDAL.ReportGenerator.GenerateSocialMediaPost(
                        PostImageTextBox.Text,
                        CurrentPost.PostURL,
                        TitleTextBox.Text,
                        CurrentPost.SourceTitle,
                        PostContentTextBox.Text,
                        PostKeywordsTextBox.Text,
                        lastPost.ToShortDateString(),
                        sourceDate
                        ));
                // The viewer is not modal, so several previews can be open next to the main
                // window.
                postViewer.ShowActivated = true;
                postViewer.Show();

            }
        }

        /// <summary>
        /// Opens the attachment window for the selected campaign without a dialog. Without a
        /// campaign it does nothing.
        /// </summary>
        private void AttachmentButton_Click(object sender, RoutedEventArgs e)
        {
            if(CurrentCampaign == null)
            {
                return;
            }
            var attachmentForm = new AttachmentsView(CurrentCampaign);
            attachmentForm.Show();
        }

        private async void SearchPixabyButton_Click(object sender, RoutedEventArgs e)
        {
            string title = TitleTextBox.Text;
            // When keywords exist, the first comma-separated keyword replaces the title as the
            // search text. For example, "cats, dogs" searches "cats".
            if (!string.IsNullOrEmpty(PostKeywordsTextBox.Text))
            {
                try
                {
                    title = PostKeywordsTextBox.Text.Split(",")[0];
                }
                catch { }
            }
            PixabayImageSearch pixabaySearch = new PixabayImageSearch();
            // Only the text box is changed. The link is saved when the post is saved or updated.
            PostImageTextBox.Text = await pixabaySearch.SearchImageLink(title);
        }

        /// <summary>
        /// Loops while LM.LicenseCheckAsync returns false. A true result from TLM.CheckTrial ends
        /// the loop. Otherwise the key window opens modally: a false result closes the window and
        /// kills the process, and any other result checks again.
        /// </summary>
        private async System.Threading.Tasks.Task CheckLicense()
        {
            while (!await LM.LicenseCheckAsync())
            {
                var couldValidateTrial = TLM.CheckTrial();
                if(couldValidateTrial)
                {
                    break;
                }
                var result = new APIKeysView() { ShowActivated = true }.ShowDialog();
                if (result == false)
                {
                    this.Close();
                    ForceKillCurrentApplication();
                    break;
                }
            }

            // Uses +=, so this line goes at the end of the status box, unlike the prepended log
            // messages.
            StatusTextBlock.Text += "This is a licensed software";
        }

        private void GetRedirectedLinkButton_Click(object sender, RoutedEventArgs e)
        {
            if(!string.IsNullOrEmpty(PostURLTextBox.Text))
            {
                // Replaces the box text with the result of ArticleURLRetriever.GetUrl, called
                // synchronously on the UI thread. An empty box is left as it is.
                PostURLTextBox.Text = ArticleURLRetriever.GetUrl(PostURLTextBox.Text);
            }
        }

        private void AutoPostOnSocialMedia_Checked(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// Humanizes the selected post's content in memory and shows it. The change is saved only
        /// when Update reads the text box back.
        /// </summary>
        private void HumanizeButton_Click(object sender, RoutedEventArgs e)
        {
            if (CurrentPost == null)
            {
                return;
            }
            var humaniser = new Humanize();
            CurrentPost.SocialPostContent = humaniser.HumanizeText(CurrentPost.SocialPostContent, "Marketing", "Article");
            PostContentTextBox.Text = CurrentPost.SocialPostContent;
            
        }

        private void HumanizeTheArticleCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// Each stop step has its own try with an empty catch, so a failure in one step still lets
        /// the later steps run. Post senders stop first, then generators, and the scheduler is
        /// disposed last.
        /// </summary>
        private async void Window_Closed(object? sender, EventArgs e)
        {
            try
            {
                await PostSenderJobCreator.StopAllPostSenderJobs();
            }
            catch { }
            try
            {
                await PostGeneratorJobCreator.StopAllPostGenerationJobs();
            }
            catch { }
            try
            {
                JobScheduler.Instance.Dispose();
            }
            catch { }
        }

        /// <summary>
        /// The warning shows each time the checkbox gets focus, not only when it is checked.
        /// </summary>
        private void AutoPostOnSocialMedia_GotFocus(object sender, RoutedEventArgs e)
        {
            ShowMessage.Show("It is advised that you do not auto send generated content, unless sure, as the content will be posted without human review. Many search engines and social networks are able to detect AI generated content and it might effect your campaign's reputation. Always review, modify, check or Humanize and then post. You may also wish to change the image also.");
        }

        /// <summary>
        /// The notice shows each time the checkbox gets focus.
        /// </summary>
        private void HumanizeTheArticleCheckBox_GotFocus(object sender, RoutedEventArgs e)
        {
            ShowMessage.Show("Humanzie presently uses https://undetectable.ai?fpr=YOUR_REFERRAL_ID to automatically make generated content more human like. You need to signup for an API key to use this service.");
        }

        /// <summary>
        /// Shown through MessageBox, not ShowMessage, each time the checkbox gets focus.
        /// </summary>
        private void RewriteTheArticleCheckBox_GotFocus(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("Re-writing an article requires openai/chatgpt api service. It may or may not be free. It also consumes input tokens in excess of 75 plus the input data. Also, the output generated by the language model also consumes tokens. You'll need to generate openai api key and also need to setup billing.");
        }

        private void CampaignTypeCombobox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if(CampaignTypeCombobox.SelectedValue != null)
            {
                // The selected text is lowercased and spaces are removed, so "Amazon Campaign"
                // shows the Amazon panel in place of the promotional keywords panel. Every other
                // type shows the keywords panel.
                if(CampaignTypeCombobox.SelectedValue.ToString().ToLower().Replace(" ","") == "amazoncampaign")
                {
                    AmazonCampaignsPanel.Visibility = Visibility.Visible;
                    PromoKeywordsPanel.Visibility = Visibility.Collapsed;
                }
                else
                {
                    AmazonCampaignsPanel.Visibility = Visibility.Collapsed;
                    PromoKeywordsPanel.Visibility = Visibility.Visible;
                }
            }
        }

        private void AmazonCampaignSetup_Click(object sender, RoutedEventArgs e)
        {
            // The setup window is modal, so UpdateAmazonCampaigns runs only after it closes.
            var newForm = new AmazonProductReview();
            newForm.ShowDialog();
            UpdateAmazonCampaigns();
        }

        private void UpdateAmazonCampaigns()
        {

        }
    }
}
