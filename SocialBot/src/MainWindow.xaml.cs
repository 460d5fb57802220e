/*
 * Drives the main editing screen: a paged grid of campaigns, a form for the selected campaign, and
 * a paged list of that campaign's posts with its own form. Selecting a grid row sets
 * CurrentCampaign, whose setter fills the campaign form and reloads page 1 of that campaign's
 * posts. Selecting a post sets CurrentPost, whose setter fills the post form. Every save, update
 * or delete builds a new Repository, writes through it, then calls RefreshCampaigns, RefreshPosts
 * or RefreshChannels to re-read from storage. Page numbers and counts sit in fields whose
 * properties copy each change into the window's text blocks, and both paged listings use a page
 * size of 12.
 */
using Microsoft.Win32;
using SocialBotDAL;
using System;
using System.Runtime;
using System.Windows;
using System.Windows.Controls;

namespace SocialBot
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Page numbers are 1-based. Each page count is kept at 1 or more, so the Next and Last
        /// buttons never move to page 0.
        /// </summary>
        int _CurrentCampaignPage = 1;
        int _campaignPageCount = 1;
        int _currentPostPage = 1;
        int _totalPostPagesForCurrentCampaign = 1;

        /// <summary>
        /// The selected campaign and post. Write these through the CurrentCampaign and CurrentPost
        /// properties, not directly, so that the forms stay in step with them.
        /// </summary>
        SocialBotDAL.Campaign? _currentCampaign;
        SocialBotDAL.Post? _currentPost;

        public MainWindow()
        {
            InitializeComponent();
            this.Closed += MainWindow_Closed;

            // The handler may be called from a thread other than the UI thread. Dispatcher.Invoke
            // runs the text update on the window's own thread and blocks the caller until it
            // finishes, because WPF controls can only be touched from the thread that owns them.
            Logger.LogEvent += (x) =>
            {
                this.Dispatcher.Invoke(() => StatusTextBlock.Text = x);
            };
        }

        /// <summary>
        /// Ends the whole application, not just this window. Windows opened with Show, such as the
        /// post viewer or attachments view, therefore cannot keep the process alive after the main
        /// window closes.
        /// </summary>
        private void MainWindow_Closed(object? sender, EventArgs e)
        {
            Application.Current.Shutdown();
        }

        private void APIKeysButton_Click(object sender, RoutedEventArgs e)
        {
            new APIKeysView().Show();
        }

        /// <summary>
        /// The setter stores the campaign and, for a non-null value, copies every campaign field
        /// into the form and reloads its posts. Setting null only clears the reference. The form
        /// fields and the post list keep their old contents, which is why the callers that set null
        /// also blank some text boxes themselves.
        /// </summary>
        Campaign? CurrentCampaign
        {
            get
            {
                return _currentCampaign;
            }
            set
            {
                _currentCampaign = value;
                if (value == null)
                    return;

                CampaignTitleTextBox.Text = value.Title;
                CampaignDescriptionTextBox.Text = value.Description;
                StaleDaysTextBox.Text = value.StaleDays.ToString();

                // Any exception from selecting the channel is swallowed, so a campaign whose
                // channel can't be selected still fills the rest of the form.
                try
                {
                    CampaignSocialChannelTargetCombobox.SelectedItem = value.SocialMediaTargetChannel;
                }
                catch { }
                
                if (value.LastPostSentOn != null)
                {
                    LastPostedOnDateBox.Text = value.LastPostSentOn.Value.ToString();
                }
                else
                {
                    LastPostedOnDateBox.Text = string.Empty;
                }

                CampaignExpiresOnDateBox.Text = value.CampaignExpiresOn.ToString();

                // An empty type falls back to "Article", one of the two items loaded into this
                // combobox in Window_Loaded.
                if (!string.IsNullOrEmpty(value.CampaignType))
                {  
                    CampaignTypeCombobox.SelectedItem = value.CampaignType;
                }
                else
                {
                    CampaignTypeCombobox.SelectedItem = "Article";
                }

                RewriteTheArticleCheckBox.IsChecked = value.RewriteTheArticle;
                RewriteWordCountTextBox.Text = value.RewriteArticleLengthInWords.ToString();
                PromotionalLinksTextBox.Text = value.PromotionalLinks;

                AutogeneratePosts.IsChecked = value.AutoGeneratePosts;
                AutoGeneratePostCountTextBox.Text = value.AutoGeneratePostCount.ToString();
                AutoPostOnSocialMedia.IsChecked = value.AutoPostOnSocialMedia;
                AutoPostIntervalTextBox.Text = value.AutoGenerateIntervalInMinutes.ToString();

                // Resets to page 1 before loading posts, so moving from page 3 of one campaign to
                // a campaign with a single page of posts doesn't ask for a page that doesn't
                // exist.
                CurrentPostPage = 1;
                RefreshPosts();
            }
        }

        /// <summary>
        /// Builds a new Campaign from the form and stores it. Text that fails to parse is handled
        /// per field. Stale days becomes 0. The post count becomes 10. The rewrite word count and
        /// both dates are left as the new object's defaults.
        /// </summary>
        private void SaveNewButton_Click(object sender, RoutedEventArgs e)
        {
            Repository repo = new Repository();

            Campaign newCampaign = new Campaign();

            int refreshInterval = 1440; //once a day

            newCampaign.Title = CampaignTitleTextBox.Text;
            newCampaign.Description = CampaignDescriptionTextBox.Text;

            int num = 0;
            // TryParse writes 0 to num on failure, so text such as "abc" stores a stale-day count
            // of 0.
            Int32.TryParse(StaleDaysTextBox.Text, out num);
            newCampaign.StaleDays = num;
            if (CampaignTypeCombobox.SelectedItem != null)
            {
                newCampaign.CampaignType = CampaignTypeCombobox.SelectedItem.ToString();
            }
            // The type check means a null selection, or one that isn't a SocialChannel, leaves the
            // target channel unassigned.
            if (CampaignSocialChannelTargetCombobox.SelectedItem != null && CampaignSocialChannelTargetCombobox.SelectedItem is SocialChannel)
            {
                newCampaign.SocialMediaTargetChannel = CampaignSocialChannelTargetCombobox.SelectedItem as SocialChannel;
            }

            newCampaign.PromotionalLinks = PromotionalLinksTextBox.Text;
            
            if (DateTime.TryParse(LastPostedOnDateBox.Text, out DateTime num2))
            {
                newCampaign.LastPostSentOn = num2;
            }

            if (DateTime.TryParse(CampaignExpiresOnDateBox.Text, out DateTime num3))
            {
                newCampaign.CampaignExpiresOn = num3;
            }

            if (AutogeneratePosts.IsChecked != null && AutogeneratePosts.IsChecked.Value)
            {
                newCampaign.AutoGeneratePosts = AutogeneratePosts.IsChecked.Value;
            }
            else
            {
                newCampaign.AutoGeneratePosts = false;
            }

            int num4 = 10;
            // TryParse sets num4 to 0 when it fails, so the explicit reset is what keeps the
            // default at 10; for example "ten" gives 10, while "25" gives 25.
            if (!Int32.TryParse(AutoGeneratePostCountTextBox.Text, out num4)) num4 = 10;

            newCampaign.AutoGeneratePostCount = num4;

            if (RewriteTheArticleCheckBox.IsChecked != null && RewriteTheArticleCheckBox.IsChecked.Value)
            {
                newCampaign.RewriteTheArticle = RewriteTheArticleCheckBox.IsChecked.Value;
            }
            else
            {
                newCampaign.RewriteTheArticle = false;
            }

            int rewriteWordCount = 500;
            if (Int32.TryParse(RewriteWordCountTextBox.Text, out rewriteWordCount))
            {
                newCampaign.RewriteArticleLengthInWords = rewriteWordCount;
            }

            if (AutoPostOnSocialMedia.IsChecked != null && AutoPostOnSocialMedia.IsChecked.Value)
            {
                newCampaign.AutoPostOnSocialMedia = AutoPostOnSocialMedia.IsChecked.Value;
            }
            else
            {
                newCampaign.AutoPostOnSocialMedia = false;
            }

            // On failure TryParse overwrites refreshInterval with 0, and the campaign's interval
            // property is not assigned in this branch.
            if (Int32.TryParse(AutoPostIntervalTextBox.Text, out refreshInterval))
            {
                newCampaign.AutoGenerateIntervalInMinutes = refreshInterval;
            }
            else
            {
                MessageBox.Show("Interval to auto post on social media should be a postive non decimal number. Default value set");
            }

            repo.CreateCampaign(newCampaign);
            RefreshCampaigns();
            // The null value returns early in the setter, so the form is not cleared by this line.
            // The lines below blank only the title, description and last-posted fields.
            CurrentCampaign = null;

            CampaignTitleTextBox.Text = string.Empty;
            CampaignDescriptionTextBox.Text = string.Empty;
            LastPostedOnDateBox.Text = string.Empty;
            CampaignTitleTextBox.Focus();
        }

        /// <summary>
        /// Writes the form back into the selected Campaign object in place. The grid's row is the
        /// same instance, so it shows the edits even before the refresh. Unlike
        /// SaveNewButton_Click, the channel is always reassigned through "as", so clearing the
        /// combobox selection stores a null channel.
        /// </summary>
        private void UpdateButton_Click(object sender, RoutedEventArgs e)
        {
            if (CurrentCampaign != null)
            {
                Repository repo = new Repository();
                Campaign targetCampaign = CurrentCampaign;

                int refreshInterval = 1440; //once a day

                targetCampaign.Title = CampaignTitleTextBox.Text;
                targetCampaign.Description = CampaignDescriptionTextBox.Text;

                int num = 0;
                Int32.TryParse(StaleDaysTextBox.Text, out num);
                targetCampaign.StaleDays = num;
                targetCampaign.SocialMediaTargetChannel = CampaignSocialChannelTargetCombobox.SelectedItem as SocialChannel;

                targetCampaign.PromotionalLinks = PromotionalLinksTextBox.Text;
                if (CampaignTypeCombobox.SelectedItem != null)
                {
                    targetCampaign.CampaignType = CampaignTypeCombobox.SelectedItem.ToString();
                }

                if (DateTime.TryParse(LastPostedOnDateBox.Text, out DateTime num2))
                {
                    targetCampaign.LastPostSentOn = num2;
                }

                if (DateTime.TryParse(CampaignExpiresOnDateBox.Text, out DateTime num4))
                {
                    targetCampaign.CampaignExpiresOn = num4;
                }

                if (AutogeneratePosts.IsChecked != null && AutogeneratePosts.IsChecked.Value)
                {
                    targetCampaign.AutoGeneratePosts = AutogeneratePosts.IsChecked.Value;
                }
                else
                {
                    targetCampaign.AutoGeneratePosts = false;
                }

                int num3 = 10;
                // As in SaveNewButton_Click, a failed parse leaves 0, so the count is reset to 10
                // here.
                if (!Int32.TryParse(AutoGeneratePostCountTextBox.Text, out num3)) num3 = 10;

                targetCampaign.AutoGeneratePostCount = num3;

                if (RewriteTheArticleCheckBox.IsChecked != null && RewriteTheArticleCheckBox.IsChecked.Value)
                {
                    targetCampaign.RewriteTheArticle = true;
                }
                else
                {
                    targetCampaign.RewriteTheArticle = false;
                }

                int rewriteWordCount = 500;
                if (Int32.TryParse(RewriteWordCountTextBox.Text, out rewriteWordCount))
                {
                    targetCampaign.RewriteArticleLengthInWords = rewriteWordCount;
                }

                if (AutoPostOnSocialMedia.IsChecked != null && AutoPostOnSocialMedia.IsChecked.Value)
                {
                    targetCampaign.AutoPostOnSocialMedia = AutoPostOnSocialMedia.IsChecked.Value;
                }
                else
                {
                    targetCampaign.AutoPostOnSocialMedia = false;
                }

                if (Int32.TryParse(AutoPostIntervalTextBox.Text, out refreshInterval))
                {
                    targetCampaign.AutoGenerateIntervalInMinutes = refreshInterval;
                }
                else
                {
                    MessageBox.Show("Interval to auto post on social media should be a postive non decimal number. Default value set");
                }

                repo.UpdateCampaign(targetCampaign);
                // default is null for this reference type, so this only drops the selection; the
                // text boxes cleared below are the only form fields emptied.
                this.CurrentCampaign = default;

                CampaignTitleTextBox.Text = string.Empty;
                CampaignDescriptionTextBox.Text = string.Empty;
                LastPostedOnDateBox.Text = string.Empty;
                CampaignTitleTextBox.Focus();

                RefreshCampaigns();
            }
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing when no campaign is selected. After the delete, the selection is
            // dropped, but the form keeps showing the deleted campaign's values until another row
            // is chosen.
            if (CurrentCampaign != null)
            {
                Repository repo = new Repository();
                repo.DeleteCampaign(CurrentCampaign);
                CurrentCampaign = null;
                RefreshCampaigns();
            }
        }

        /// <summary>
        /// Refreshing the grid sets its ItemsSource to null, which clears the selection and raises
        /// this event with no item. The null check skips that case, and the type check skips any
        /// row object that isn't a Campaign.
        /// </summary>
        private void AllCampaignsDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.AllCampaignsDataGrid.SelectedItem != null && this.AllCampaignsDataGrid.SelectedItem is Campaign)
            {
                this.CurrentCampaign = (Campaign)this.AllCampaignsDataGrid.SelectedItem;
                // Set after the campaign so the post form is emptied; any post picked before
                // belonged to the previous campaign.
                this.CurrentPost = null;
            }
        }

        private void CreateSocialChannel_Click(object sender, RoutedEventArgs e)
        {
            var win = new SocialChannelView();
            // ShowDialog blocks until the dialog closes, so the refresh below sees whatever the
            // dialog stored.
            win.ShowDialog();
            this.RefreshChannels();
        }

        private void ExitsButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void RunBackgroundTasks()
        {

        }

        /// <summary>
        /// Order matters here. The license loop runs first and may close the window. The type list
        /// is then loaded before any campaign can be selected, so the CurrentCampaign setter can
        /// pick the matching type.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.CheckLicense();
            this.RunBackgroundTasks();
            this.RefreshChannels();

            this.CurrentCampaignPage = 1;

            this.CampaignPageCount = 1;
            CampaignTypeCombobox.ItemsSource = "Article,News".Split(',');
            this.RefreshCampaigns();
        }

        private void RefreshChannels()
        {
            // Clearing ItemsSource first makes the combobox drop its old items and rebind to the
            // freshly loaded list. DisplayMemberPath shows each channel's ChannelName.
            CampaignSocialChannelTargetCombobox.ItemsSource = null;
            Repository _repository = new Repository();           
            CampaignSocialChannelTargetCombobox.DisplayMemberPath = "ChannelName";
            CampaignSocialChannelTargetCombobox.ItemsSource = _repository.GetChannels();
        }

        /// <summary>
        /// Loads the current page of 12 campaigns and recomputes the page count from the total. The
        /// decimal division keeps the remainder before Ceiling: 25 campaigns give 25/12 = 2.08,
        /// which rounds up to 3 pages, where integer division would give 2. With no campaigns the
        /// count is 0 and is raised to 1.
        /// </summary>
        private void RefreshCampaigns()
        {
            Repository _repository = new Repository();

            AllCampaignsDataGrid.ItemsSource = null;
            // The page size here must match the 12 used in the page count below, or the last page
            // would be miscounted.
            AllCampaignsDataGrid.ItemsSource = _repository.GetCampaigns(12, CurrentCampaignPage);

            CampaignPageCount = (int)Math.Ceiling((decimal)_repository.GetCampaignCount() / 12m);

            if (CampaignPageCount < 1)
                CampaignPageCount = 1;

        }

        /// <summary>
        /// Each set also writes the number into the page text block, so the field and the display
        /// never disagree.
        /// </summary>
        public int CurrentCampaignPage
        {
            get
            {
                return _CurrentCampaignPage;
            }
            set
            {
                _CurrentCampaignPage = value;
                CurrentCampaingPageTextBlock.Text = value.ToString();
            }
        }

        public int CampaignPageCount
        {
            get
            {
                return _campaignPageCount;
            }
            set
            {
                _campaignPageCount = value;
                TotalCampaignPagesTextBloc.Text = value.ToString();
            }
        }

        private void FirstCampaingPageButton_Click(object sender, RoutedEventArgs e)
        {
            this.CurrentCampaignPage = 1;
            this.RefreshCampaigns();
        }

        /// <summary>
        /// The refresh runs even when already on page 1; only the page number is bounded.
        /// </summary>
        private void PreviousCampaignPageButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.CurrentCampaignPage > 1)
            {
                this.CurrentCampaignPage--;
            }

            this.RefreshCampaigns();
        }

        /// <summary>
        /// Stops at the page count worked out by the last RefreshCampaigns call.
        /// </summary>
        private void NextCampaingPageButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.CurrentCampaignPage < this.CampaignPageCount)
            {
                this.CurrentCampaignPage++;
            }

            this.RefreshCampaigns();
        }

        private void LastCampaingPageButton_Click(object sender, RoutedEventArgs e)
        {
            this.CurrentCampaignPage = this.CampaignPageCount;
            this.RefreshCampaigns();
        }

        /// <summary>
        /// With a campaign selected, this loads the current page of its posts, 12 per page, and
        /// recomputes the post page count the same way as for campaigns. For example, 13 posts give
        /// 2 pages and 0 posts give 1. Without a campaign, it clears the list, the post form and
        /// the post paging.
        /// </summary>
        private void RefreshPosts()
        {
            Repository _repository = new Repository();

            AllPosts.ItemsSource = null;
            if (CurrentCampaign != null)
            {
                AllPosts.ItemsSource = _repository.GetPostsForCampaigns(CurrentCampaign.ID, 12, CurrentPostPage);

                this.TotalPostPagesForCurrentCampaign = (int)Math.Ceiling((decimal)_repository.GetPostsCountForACampaign(CurrentCampaign.ID) / 12m);
                if (this.TotalPostPagesForCurrentCampaign < 1)
                    this.TotalPostPagesForCurrentCampaign = 1;


            }
            else
            {
                this.CurrentPost = null;
                this.CurrentPostPage = 1;
                this.TotalPostPagesForCurrentCampaign = 1;
            }

            if (CampaignPageCount < 1)
                CampaignPageCount = 1;

        }

        /// <summary>
        /// Setting a post fills the five post text boxes; setting null blanks them. The post list
        /// is left unchanged either way.
        /// </summary>
        Post? CurrentPost
        {
            get
            {
                return _currentPost;
            }
            set
            {
                _currentPost = value;
                if (value != null)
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

        int CurrentPostPage
        {
            get
            {
                return _currentPostPage;
            }
            set
            {
                _currentPostPage = value;
                CurrentPostPageTextBlock.Text = value.ToString();
            }
        }

        int TotalPostPagesForCurrentCampaign
        {
            get
            {
                return _totalPostPagesForCurrentCampaign;
            }
            set
            {
                _totalPostPagesForCurrentCampaign = value;
                TotalPostsPagesTextBlock.Text = value.ToString();
            }
        }

        /// <summary>
        /// Requires a selected campaign, which the new post is linked to. Afterwards the form is
        /// blanked and the post list reloaded on the current page. The new post is not made the
        /// current post.
        /// </summary>
        private void SavePostButton_Click(object sender, RoutedEventArgs e)
        {
            if (CurrentCampaign == null)
            {
                MessageBox.Show("Please select a campaign for which you wish to create this post");
                return;
            }

            Repository _repository = new Repository();
            Post newPost = new Post();
            newPost.Title = TitleTextBox.Text;
            newPost.SocialPostContent = PostContentTextBox.Text;
            newPost.SocialPostImageLink = PostImageTextBox.Text;
            newPost.Campaign = CurrentCampaign;
            newPost.PostURL = PostURLTextBox.Text;
            newPost.Keywords = PostKeywordsTextBox.Text;
            _repository.CreatePost(newPost);

            TitleTextBox.Text = string.Empty;
            PostContentTextBox.Text = string.Empty;
            PostImageTextBox.Text = string.Empty;
            PostURLTextBox.Text = string.Empty;
            PostKeywordsTextBox.Text = string.Empty;
            PostContentTextBox.Focus();

            RefreshPosts();
        }

        /// <summary>
        /// Copies the form into the selected Post object in place, stores it, then drops the
        /// selection. The null assignment blanks the same five boxes again through the setter.
        /// </summary>
        private void UpdatePostButton_Click(object sender, RoutedEventArgs e)
        {
            if (CurrentPost != null)
            {
                Repository _repository = new Repository();
                CurrentPost.Title = TitleTextBox.Text;
                CurrentPost.SocialPostContent = PostContentTextBox.Text;
                CurrentPost.SocialPostImageLink = PostImageTextBox.Text;
                CurrentPost.PostURL = PostURLTextBox.Text;
                CurrentPost.Keywords = PostKeywordsTextBox.Text;
                _repository.UpdatePost(CurrentPost);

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

        private void DeletePostButton_Click(object sender, RoutedEventArgs e)
        {
            // Deletes every selected row that is a Post, one repository call each; items of other
            // types are skipped. The list is refreshed even when nothing was selected.
            if (AllPosts.SelectedItems != null && AllPosts.SelectedItems.Count > 0)
            {
                Repository _repository = new Repository();
                foreach (var item in AllPosts.SelectedItems)
                {
                    Post? post = item as Post;
                    if (post != null)
                    {
                        _repository.DeletePost(post);
                    }
                }
            }
            RefreshPosts();
        }

        /// <summary>
        /// The refresh is skipped when already on page 1, unlike the campaign First button, which
        /// always reloads.
        /// </summary>
        private void FirstPostPageButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.CurrentPostPage > 1)
            {
                this.CurrentPostPage = 1;
                RefreshPosts();
            }
        }

        private void PreviousPostPageButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.CurrentPostPage > 1)
            {
                this.CurrentPostPage--;
                RefreshPosts();
            }
        }

        private void NextCampaingPostButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.CurrentPostPage < TotalPostPagesForCurrentCampaign)
            {
                this.CurrentPostPage++;
                RefreshPosts();
            }
        }

        /// <summary>
        /// Always reloads, moving to the page count found by the last RefreshPosts call.
        /// </summary>
        private void LastCampaingPostButton_Click(object sender, RoutedEventArgs e)
        {
            this.CurrentPostPage = TotalPostPagesForCurrentCampaign;
            RefreshPosts();
        }


        /// <summary>
        /// A cleared selection, as happens when RefreshPosts resets ItemsSource, leaves CurrentPost
        /// and the post form as they were.
        /// </summary>
        private void AllPosts_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.AllPosts.SelectedItem != null && this.AllPosts.SelectedItem is Post)
            {
                this.CurrentPost = (Post)this.AllPosts.SelectedItem;
            }
        }

        /// <summary>
        /// Generates posts for the selected campaign and then reloads the list once the awaited
        /// call completes. The title, description, links, ID and stale days come from the stored
        /// Campaign object. The count, type, rewrite flag and word count are read from the form, so
        /// unsaved edits to those fields take effect here.
        /// </summary>
        private async void GeneratePostButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.CurrentCampaign != null)
            {
                Generation generate = new Generation();
                int num = 10;
                if (!Int32.TryParse(AutoGeneratePostCountTextBox.Text, out num)) num = 10;

                bool makereadable = true;

                // The type is lowercased with spaces removed before comparing, so "Article" or
                // "ARTICLE" both give makereadable false, while "News" leaves it true.
                if (CampaignTypeCombobox.SelectedItem != null && CampaignTypeCombobox.SelectedItem.ToString().ToLower().Replace(" ", "") == "article")
                {
                    makereadable = false;
                }

                bool rewrite = false;
                if (RewriteTheArticleCheckBox.IsChecked != null && RewriteTheArticleCheckBox.IsChecked.Value)
                {
                    rewrite = true;
                }

                int rewriteWordCount = 500;
                // The result of TryParse is ignored, and a failed parse overwrites the 500 with 0,
                // so "abc" passes a word count of 0.
                Int32.TryParse(RewriteWordCountTextBox.Text, out rewriteWordCount);

                bool fetchHashtags = true;

                // With the null-conditional chain, a missing channel or platform yields null. Null
                // differs from the literal, so hashtags are fetched only when a channel exists and
                // its trimmed, lowercased platform equals it exactly.
                if (CurrentCampaign.SocialMediaTargetChannel?.Platform?.ToLower().Trim() != "twitter")
                {
                    fetchHashtags = false;
                }

                await generate.GeneratePosts(CurrentCampaign.Title, CurrentCampaign.Description, CurrentCampaign.PromotionalLinks, CurrentCampaign.ID, CurrentCampaign.StaleDays, num, rewrite, rewriteWordCount, makereadable, fetchHashtags, false);

                RefreshPosts();
            }

        }

        private void SendPostButton_Click(object sender, RoutedEventArgs e)
        {

        }


        private void EditSocialChannel_Click(object sender, RoutedEventArgs e)
        {
            //edit the selected target channel
            if(CampaignSocialChannelTargetCombobox.SelectedItem != null && CampaignSocialChannelTargetCombobox.SelectedItem is SocialChannel)
            {
                // Shown modelessly, so this method returns at once and the channel list is not
                // reloaded after the edit.
                var win = new SocialChannelView(CampaignSocialChannelTargetCombobox.SelectedItem as SocialChannel);
                win.Show();
            }
        }

        private void DeleteSocialChannel_Click(object sender, RoutedEventArgs e)
        {
            if (CampaignSocialChannelTargetCombobox.SelectedItem != null && CampaignSocialChannelTargetCombobox.SelectedItem is SocialChannel)
            {
                var channel = CampaignSocialChannelTargetCombobox.SelectedItem as SocialChannel;
                var repo = new Repository();
                // The list is reloaded afterwards so the deleted channel disappears from the
                // combobox.
                repo.DeleteChannel(channel);
                RefreshChannels();
            }
        }

        /// <summary>
        /// WPF raises Checked for changes made in code as well as by clicks. Selecting a campaign
        /// with rewriting enabled, while the box is unchecked, therefore also shows this notice.
        /// </summary>
        private void RewriteTheArticleCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("Re-writing an article requires openai/chatgpt api service. It may or may not be free. It also consumes input tokens in excess of 75 plus the input data. Also, the output generated by the language model also consumes tokens. You'll need to generate openai api key and also need to setup billing.");
        }

        /// <summary>
        /// Renders the selected post into a viewer window; nothing happens without a selection. The
        /// publish date is today's date unless the post has a LastPostedOn value. A missing source
        /// date is passed as an empty string.
        /// </summary>
        private void ViewPostButton_Click(object sender, RoutedEventArgs e)
        {
            var publishDate = DateTime.Now.Date;

            //verify if the current post is selected
            if (this.CurrentPost != null)
            {
                if (this.CurrentPost.LastPostedOn != null)
                {
                    publishDate = this.CurrentPost.LastPostedOn.Value;
                }

                string sourceDate = string.Empty;
                if (this.CurrentPost.SourceDate != null)
                {
                    sourceDate = this.CurrentPost.SourceDate.ToString();
                }
                 
                PostViewer viewer = new PostViewer(ReportGenerator.GenerateSocialMediaPost(CurrentPost.SocialPostImageLink, CurrentPost.PostURL, CurrentPost.Title, CurrentPost.SourceTitle, CurrentPost.SocialPostContent, CurrentPost.Keywords, publishDate.ToShortDateString(), sourceDate));
                // ShowActivated makes the viewer take focus when it appears.
                viewer.ShowActivated = true;
                viewer.Show();
            }
        }

        /// <summary>
        /// Opens attachments for the selected campaign only; with no campaign selected, the click
        /// does nothing.
        /// </summary>
        private void AttachmentButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.CurrentCampaign != null)
            {
                AttachmentsView view = new AttachmentsView(this.CurrentCampaign);
                view.Show();
            }
        }

        /// <summary>
        /// Searches for an image using the first comma-separated keyword, or the title when the
        /// keywords box is empty. For example, "cats, dogs" searches "cats". The split text is not
        /// trimmed, so leading spaces are kept. The returned link only fills the image box; it is
        /// stored when the post is saved or updated.
        /// </summary>
        private async void SearchPixabyButton_Click(object sender, RoutedEventArgs e)
        {
            var text = TitleTextBox.Text;
            if (string.IsNullOrEmpty(PostKeywordsTextBox.Text) == false)
            {
                try
                {
                    var keywords = PostKeywordsTextBox.Text.Split(',');
                    text = keywords[0].ToString();
                }
                catch { }
            }

            var pixabay = new PixabayImageSearch();

            PostImageTextBox.Text = await pixabay.SearchImageLink(text);
        }

        /// <summary>
        /// Keeps showing the key dialog until LM.LicenseCheck returns true, rechecking after each
        /// close. A dialog result of false closes this window and returns before the status text is
        /// set; a null result loops again.
        /// </summary>
        void CheckLicense()
        {
            while (SocialBotDAL.DAL.LM.LicenseCheck() == false)
            {
                var apikeyWindow = new APIKeysView();
                apikeyWindow.ShowActivated = true;
                var result = apikeyWindow.ShowDialog();
                if(result == false)
                {
                    Close();
                    return;
                }
            }

            StatusTextBlock.Text = "This is a licensed software";
        }
    }
    
}
