/*
 * Defines a Quartz job that walks every campaign set to auto-generate posts, five at a time. For
 * each campaign that has not expired and is outside its generation interval, the job asks the
 * generator to draft new posts, then stamps and saves the campaign. A static starter registers the
 * job with the shared JobScheduler, starts the scheduler and triggers the job, and a matching stop
 * method stops that scheduler.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Quartz;

namespace ChocalateTruffleDAL
{
    /// <summary>
    /// Quartz never runs two executions of this job at once, so a long run is not overlapped by the
    /// next trigger.
    /// </summary>
    [DisallowConcurrentExecution]
    public class AutoCreatePostsJob : IJob
    {
        private CancellationTokenSource cancellationTokenSource;

        public AutoCreatePostsJob()
        {
            cancellationTokenSource = new CancellationTokenSource();
        }
        public async Task Execute(IJobExecutionContext context)
        {
            try
            {

                Repository repo = new Repository();

                int totalCampaignPages = 1;

                int currentCampaignPage = 1;

                // The page count is the campaign count divided by the page size of 5, rounded up:
                // 12 campaigns give 2.4, so 3 pages. A count of 0 gives 0 pages, and the loop
                // never runs.
                int.TryParse(Math.Ceiling((decimal)repo.GetCampaignCountWithAutoGeneratePosts() / (decimal)5).ToString(), out totalCampaignPages);

                while (currentCampaignPage <= totalCampaignPages)
                {
                    List<Campaign> campaigns = repo.GetCampaignsWithAutoGeneratePosts(5, currentCampaignPage);

                    if (campaigns != null && campaigns.Count > 0)
                    {
                        foreach (Campaign campaignToGenPost in campaigns)
                        {
                            cancellationTokenSource.Token.ThrowIfCancellationRequested();
                            if (campaignToGenPost.CampaignExpiresOn != null && campaignToGenPost.CampaignExpiresOn <= DateTime.Now)
                            {
                                Logger.Log($"Campaign {campaignToGenPost.Title} has expired");
                                continue;
                            }

                            // Skips a campaign whose last generation falls inside its interval.
                            // With a 60-minute interval and the last post made 30 minutes ago, the
                            // cutoff is 60 minutes ago, the last post is later than that, and the
                            // campaign waits. A null LastPostCreatedOn always generates.
                            if (campaignToGenPost.LastPostCreatedOn != null && campaignToGenPost.LastPostCreatedOn > DateTime.Now.AddMinutes(-campaignToGenPost.AutoGenerateIntervalInMinutes))
                            {
                                Logger.Log("Last post for " + campaignToGenPost.Title + " was only recently generated");
                                continue;
                            }

                            bool isNews = false;

                            // A campaign counts as news only when CampaignType is "news", and
                            // addSource stays true only for Twitter target channels; both compare
                            // trimmed, lower-cased text.
                            bool addSource = true;

                            if (campaignToGenPost.CampaignType.ToLower().Trim() == "news")
                            {
                                isNews = true;
                            }

                            if (campaignToGenPost.SocialMediaTargetChannel.Platform.ToLower().Trim() != "twitter")
                            {
                                addSource = false;
                            }

                            Generation generator = new Generation();

                            bool useUndetectable = false;

                            // A null UseUndetectable counts as false.
                            if (campaignToGenPost.UseUndetectable != null)
                            {
                                if(campaignToGenPost.UseUndetectable.Value)
                                {
                                    useUndetectable=true;
                                }
                            }

                            await generator.GeneratePosts(campaignToGenPost.Title, campaignToGenPost.Description, campaignToGenPost.PromotionalLinks, campaignToGenPost.ID, campaignToGenPost.StaleDays, campaignToGenPost.AutoGeneratePostCount, campaignToGenPost.RewriteTheArticle, useUndetectable, campaignToGenPost.RewriteArticleLengthInWords, isNews, addSource);

                            // The timestamp is set only after GeneratePosts returns. An exception
                            // from it leaves LastPostCreatedOn unchanged and, because only
                            // OperationCanceledException is caught, ends the whole run.
                            campaignToGenPost.LastPostCreatedOn = DateTime.Now;

                            repo.UpdateCampaign(campaignToGenPost);
                        }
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

        /// <summary>
        /// Cancels the current token source; Execute's finally block replaces the source after each
        /// run.
        /// </summary>
        public void CancelJob()
        {
            // Cancel the job execution
            cancellationTokenSource?.Cancel();
        }
    }

    public static class PostGeneratorJobCreator
    {
        public static async Task Start()
        {
            //Schedule the Auto Post Generator job
            Logger.Log($"Auto generate posts background task is initializing.");

            // Order matters: the job is added under its name before the scheduler starts, and
            // StartJob refers to it by that same name. The ten-second TimeSpan is passed through
            // to JobScheduler.
            JobScheduler.Instance.AddJob<AutoCreatePostsJob>("AutoCreatePostsJob", TimeSpan.FromSeconds(10));

            await JobScheduler.Instance.Start();

            await JobScheduler.Instance.StartJob("AutoCreatePostsJob");

            Logger.Log($"Auto generate posts background task is started.");
        }

        /// <summary>
        /// Stops JobScheduler.Instance, the same instance the post sender's starter uses.
        /// </summary>
        public static async Task StopAllPostGenerationJobs()
        {
            await JobScheduler.Instance.Stop();
        }
    }
}
