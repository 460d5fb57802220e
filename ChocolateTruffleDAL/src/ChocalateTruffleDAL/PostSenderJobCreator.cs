/*
 * Defines a Quartz job that sends due posts for every campaign with auto-send enabled. Campaigns
 * and their unsent posts are both read in pages of five. For each unexpired campaign outside its
 * send interval, each non-stale post is routed by its target channel's platform to Twitter,
 * Facebook, WordPress through XML-RPC or the PCL client, WordPress by e-mail, or a generic
 * channel. Posts are saved after each page of posts, and campaigns after each page of campaigns; a
 * static starter registers and triggers the job on the shared JobScheduler.
 */
using System;
using System.Collections.Generic;
using Twitter = ChocalateTruffleDAL.Posting.PostOnTwitter;
using System.Linq;
using System.Threading.Tasks;
using ChocalateTruffleDAL.PostingOnSocialMedia;
using ChocolateTruffleDAL;
using Quartz;

namespace ChocalateTruffleDAL
{
    /// <summary>
    /// Quartz never runs two executions of this job at once.
    /// </summary>
    [DisallowConcurrentExecution]
    public class AutoSendPostsJob : IJob
    {
        private CancellationTokenSource cancellationTokenSource;

        public AutoSendPostsJob()
        {
            cancellationTokenSource = new CancellationTokenSource();
        }
        public async Task Execute(IJobExecutionContext context)
        {
            try
            {
                Repository repo = new Repository();

                //start with campaigns

                int totalCampaignPages = 1;

                int currentCampaignPage = 1;

                // The number of campaign pages is the count divided by 5, rounded up, so 7
                // campaigns give 2 pages and 0 gives none.
                int.TryParse(Math.Ceiling((decimal)repo.GetCampaignCountWithAutoSendPosts() / (decimal)5).ToString(), out totalCampaignPages);

                while (currentCampaignPage <= totalCampaignPages)
                {
                    List<Campaign> campaigns = repo.GetCampaignsWithAutoSendPosts(5, currentCampaignPage);

                    if (campaigns != null && campaigns.Count > 0)
                    {
                        foreach (Campaign campaignToSendPostFor in campaigns)
                        {
                            if (campaignToSendPostFor.CampaignExpiresOn != null && campaignToSendPostFor.CampaignExpiresOn <= DateTime.Now)
                            {
                                Logger.Log($"Campaign {campaignToSendPostFor.Title} has expired");
                                continue;
                            }

                            // The interval is checked once per campaign, before any post goes out.
                            // A campaign that passes sends every non-stale unsent post across all
                            // its pages in this run. With a 120-minute interval and the last send
                            // 90 minutes ago, the campaign is skipped.
                            if (campaignToSendPostFor.LastPostSentOn != null && campaignToSendPostFor.LastPostSentOn > DateTime.Now.AddMinutes(-campaignToSendPostFor.AutoPostIntervalInMinutes))
                            {
                                Logger.Log($"Not sending post on {campaignToSendPostFor.Title} as last post was resently sent.");
                                continue;
                            }

                            int totalPostPages = 1;

                            int currentPostPage = 1;

                            // The number of post pages is worked out once, from the unsent count
                            // before sending, so 11 unsent posts give 3 pages.
                            int.TryParse(Math.Ceiling((decimal)repo.GetUnsentPostCountForCampaign(campaignToSendPostFor.ID) / (decimal)5).ToString(), out totalPostPages);

                            while (currentPostPage <= totalPostPages)
                            {
                                List<Post> AllUnsentPostsInCurrentPage = repo.GetUnsentPostsForCampaign(campaignToSendPostFor.ID, 5, currentPostPage);

                                foreach (Post unsentPost in AllUnsentPostsInCurrentPage)
                                {
                                    // A StaleDays of 0 or less turns the check off. Otherwise a
                                    // post older than that many days is skipped: with StaleDays 3,
                                    // a post created 4 days ago falls before the cutoff of 3 days
                                    // ago.
                                    if (campaignToSendPostFor.StaleDays > 0)
                                    {
                                        if (unsentPost.CreatedOn < DateTime.Now.AddDays(-campaignToSendPostFor.StaleDays))
                                        {
                                            Logger.Log($"Stale Post : {unsentPost.Title} was not sent.");
                                            continue;
                                        }
                                    }

                                    // A send that throws is logged and the post stays unsent, while the posts
                                    // already sent on this page are still saved below.
                                    try
                                    {
                                        bool isTwitter = false;
                                        bool isFacebook = false;
                                        bool isGenericChannel = false;
                                        bool isWordpressChannel = false;
                                        // The platform and the XML-RPC choice come from the post's own
                                        // campaign channel, not from campaignToSendPostFor.
                                        bool useXmlRPC = unsentPost.Campaign.SocialMediaTargetChannel.UseXMLRPC;
                                        bool isWordpressThroughEmailChannel = false;

                                        // Platform names are matched trimmed and case-insensitively
                                        // against twitter, facebook, wordpress, wordpressemail and
                                        // other; any other value leaves every flag false, and nothing
                                        // is sent for that post.
                                        if (unsentPost.Campaign.SocialMediaTargetChannel.Platform.ToLower().Trim() == "twitter")
                                        {
                                            isTwitter = true;
                                            isFacebook = false;
                                            isGenericChannel = false;
                                            isWordpressChannel = false;
                                            isWordpressThroughEmailChannel = false;

                                        }
                                        else if (unsentPost.Campaign.SocialMediaTargetChannel.Platform.ToLower().Trim() == "facebook")
                                        {
                                            isTwitter = false;
                                            isFacebook = true;
                                            isGenericChannel = false;
                                            isWordpressChannel = false;
                                            isWordpressThroughEmailChannel = false;

                                        }
                                        else if (unsentPost.Campaign.SocialMediaTargetChannel.Platform.ToLower().Trim() == "wordpress")
                                        {
                                            isTwitter = false;
                                            isFacebook = false;
                                            isGenericChannel = false;
                                            isWordpressChannel = true;
                                            isWordpressThroughEmailChannel = false;

                                        }
                                        else if (unsentPost.Campaign.SocialMediaTargetChannel.Platform.ToLower().Trim() == "wordpressemail")
                                        {
                                            isTwitter = false;
                                            isFacebook = false;
                                            isGenericChannel = false;
                                            isWordpressChannel = false;
                                            isWordpressThroughEmailChannel = true;

                                        }
                                        else if (unsentPost.Campaign.SocialMediaTargetChannel.Platform.ToLower().Trim() == "other")
                                        {
                                            isTwitter = false;
                                            isFacebook = false;
                                            isWordpressChannel = false;
                                            isGenericChannel = true;
                                            isWordpressThroughEmailChannel = false;

                                        }


                                        if (isTwitter)
                                        {
                                        
                                            // Only the first comma-separated image link is sent, so
                                            // "a.jpg,b.jpg" gives "a.jpg", and an empty link string
                                            // gives an empty first entry. Keywords are split into an
                                            // array on commas.
                                            await Twitter.PostTweet(unsentPost.Campaign.SocialMediaTargetChannel, unsentPost.SocialPostContent, unsentPost.SocialPostImageLink.Split(",").FirstOrDefault(), unsentPost.Keywords.Split(","));

                                            unsentPost.LastPostedOn = DateTime.Now;
                                        }
                                        else if (isFacebook)
                                        {
                                            string contentToPost = unsentPost.SocialPostContent;

                                            ArticleType articleType = ArticleType.Text;

                                            // With no social text, the post's URL is shared as a link
                                            // post instead of a text post, and Facebook receives all
                                            // image links rather than only the first.
                                            if (string.IsNullOrEmpty(contentToPost))
                                            {
                                                articleType = ArticleType.HeadlineWithLink;

                                                contentToPost = unsentPost.PostURL;
                                            }


                                            await FacebookPost.PostArticleOnFacebook(unsentPost.Campaign.SocialMediaTargetChannel, unsentPost.Title, contentToPost, unsentPost.SocialPostImageLink.Split(",").ToArray(), unsentPost.Keywords.Split(",").ToArray(), articleType);

                                            unsentPost.LastPostedOn = DateTime.Now;
                                        }
                                        else if (isWordpressChannel)
                                        {

                                            // UseXMLRPC chooses PostOnWordpress, which creates the
                                            // post through xmlrpc.php, over PostOnWordpressPCL; both
                                            // get the first image link and no backlinks.
                                            if (useXmlRPC)
                                            {
                                                await new PostOnWordpress().CreateWordPressPost(unsentPost.Campaign.SocialMediaTargetChannel, unsentPost.Title, unsentPost.SocialPostContent, unsentPost.SocialPostImageLink.Split(",").FirstOrDefault(), unsentPost.Keywords.Split(","), Array.Empty<string>());

                                                unsentPost.LastPostedOn = DateTime.Now;
                                            }
                                            else
                                            {
                                                await new ChocolateTruffleDAL.PostOnWordpressPCL().CreateWordPressPost(unsentPost.Campaign.SocialMediaTargetChannel, unsentPost.Title, unsentPost.SocialPostContent, unsentPost.SocialPostImageLink.Split(",").FirstOrDefault(), unsentPost.Keywords.Split(","), Array.Empty<string>());

                                                unsentPost.LastPostedOn = DateTime.Now;
                                            }
                                        }
                                        else if (isWordpressThroughEmailChannel)
                                        {
                                                await new ChocolateTruffleDAL.PostOnWordpressThroughEmail().CreateWordPressPost(unsentPost.Campaign.SocialMediaTargetChannel, unsentPost.Title, unsentPost.SocialPostContent, unsentPost.SocialPostImageLink.Split(",").FirstOrDefault(), unsentPost.Keywords.Split(","), Array.Empty<string>());

                                                unsentPost.LastPostedOn = DateTime.Now;
                                        }
                                        else if (isGenericChannel)
                                        {

                                            await PostOnGenericChannels.PostOnGenericChannel(unsentPost.Campaign.SocialMediaTargetChannel, unsentPost.Title, unsentPost.SocialPostContent, unsentPost.SocialPostImageLink.Split(",").FirstOrDefault(), unsentPost.Keywords.Split(","));

                                            unsentPost.LastPostedOn = DateTime.Now;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Logger.Log($"Post {unsentPost.Title} was not sent: {ex.Message}");
                                        continue;
                                    }


                                    // Runs for every post not skipped as stale, whether or not a
                                    // platform matched, and also marks the campaign as just sent
                                    // so its interval check holds it back once the campaign is
                                    // saved.
                                    unsentPost.LastPostedOn = DateTime.Now;

                                    campaignToSendPostFor.LastPostSentOn = DateTime.Now;


                                }

                                // Every post of the page is saved after the sends, stale and
                                // failed ones included.
                                foreach (Post unsentPost in AllUnsentPostsInCurrentPage)
                                {
                                    repo.UpdatePost(unsentPost);
                                }

                                currentPostPage++;
                            }
                        }
                    }

                    // Every campaign of the page is saved, expired and skipped ones included; this
                    // is the only place LastPostSentOn reaches storage.
                    foreach (Campaign campaignToSendPostFor in campaigns)
                    {
                        repo.UpdateCampaign(campaignToSendPostFor);
                    }

                    currentCampaignPage++;
                }

            }
            catch (OperationCanceledException)
            {
                // Job execution has been cancelled gracefully
            }
            finally
            {
                // Reset the CancellationTokenSource
                cancellationTokenSource = new CancellationTokenSource();
            }

        }
    }

    public static class PostSenderJobCreator
    {
        public static async Task Start()
        {
            Logger.Log($"Auto send posts background task is initializing.");

            //Schedule the Auto Post Sender job
            JobScheduler.Instance.AddJob<AutoSendPostsJob>("AutoSendPostsJob", TimeSpan.FromSeconds(10));

            await JobScheduler.Instance.Start();

            // The job is added by name before the scheduler starts and is then triggered by that
            // same name.
            await JobScheduler.Instance.StartJob("AutoSendPostsJob");

            Logger.Log($"Auto send posts background task is started.");

        }

        public static async Task StopAllPostSenderJobs()
        {
            // Stops JobScheduler.Instance, the same instance the post generator's starter uses.
            await JobScheduler.Instance.Stop();
        }
    }
}
