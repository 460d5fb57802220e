/*
 * Runs the two Quartz jobs and the JobScheduler singleton against the real database. AutoCampaign
 * and Unsent build campaigns and unsent posts that are due. The jobs are called directly with a
 * null context. Sends go only to local endpoints: command channels touch a file in a fresh temp
 * folder, WordPressFake answers the XML-RPC and REST calls, and a netDumbster SMTP server takes
 * the mail. Assertions then check requests, files, unsent counts and LastPostSentOn stamps.
 */
using ChocalateTruffleDAL;
using netDumbster.smtp;
using Quartz;
using Quartz.Impl;

namespace ChocolateTruffle.Tests
{
    public class JobTests : TestDatabase
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own empty folder for the
        /// files that commands create.
        /// </summary>
        private readonly string outDir = Directory.CreateTempSubdirectory("sent").FullName;

        /// <summary>
        /// The campaign is flagged for both automatic generation and sending, with a 60-minute send
        /// interval; LastPostCreatedOn and LastPostSentOn are left unset, and the first job test
        /// shows such a campaign is due.
        /// </summary>
        private static Campaign AutoCampaign(SocialChannel channel, string title = "Coffee")
        {
            var repo = new Repository();
            repo.CreateChannel(channel);
            var campaign = new Campaign
            {
                Title = title,
                PostGenerationTitleSource = "Campaign Title",
                AutoGeneratePosts = true,
                AutoPostOnSocialMedia = true,
                AutoPostIntervalInMinutes = 60,
                SocialMediaTargetChannel = repo.GetChannel(channel.ChannelName)
            };
            repo.CreateCampaign(campaign);
            return campaign;
        }

        /// <summary>
        /// daysOld moves CreatedOn back by that many days, so StaleDays can be tested.
        /// </summary>
        private static Post Unsent(Campaign campaign, string title, int daysOld = 0, string keywords = "coffee,beans", string image = "")
        {
            var post = new Post { SourceTitle = title, SocialPostContent = "Fresh beans", Keywords = keywords, SocialPostImageLink = image, Campaign = campaign, CreatedOn = DateTime.Now.AddDays(-daysOld) };
            new Repository().CreatePost(post);
            return post;
        }

        /// <summary>
        /// The [Title] placeholder is filled with the post's title, so a file named after a post
        /// shows the command ran for that post.
        /// </summary>
        private SocialChannel Command(string name, string platform = "Other") =>
            Channel(name, platform, command: $"touch \"{outDir}/[Title].sent\"");

        /// <summary>
        /// This is the WordPress key format: values in angle brackets, with entries split by
        /// commas, newlines and spaces; PostingTests shows the brackets are stripped when the keys
        /// are read.
        /// </summary>
        private static string WordPressKeys(string url) =>
            $"WORDPRESS_URL=<{url}>,\n WORDPRESS_CATEGORY=<News>,\n WORDPRESS_USERNAME=<editor>, \n WORDPRESS_PASSWORD=<secret>";

        /// <summary>
        /// Routes by path. xmlrpc.php returns post ID 42, and categories lists news with id 3. A
        /// GET on tags lists coffee with id 5, and beans.pbm serves a small PBM image. A media
        /// upload without Content-Disposition is rejected, otherwise it returns media id 9. A term
        /// with an empty name is rejected, and anything else is created with id 7.
        /// </summary>
        private static FakeServer WordPressFake() => new FakeServer(r =>
            r.PathAndQuery == "/xmlrpc.php" ? (200, "<methodResponse><params><param><value><string>42</string></value></param></params></methodResponse>")
            : r.PathAndQuery.StartsWith("/wp-json/wp/v2/categories") ? (200, "[{\"id\":3,\"name\":\"news\"}]")
            : r.PathAndQuery.StartsWith("/wp-json/wp/v2/tags") && r.Method == "GET" ? (200, "[{\"id\":5,\"name\":\"coffee\"}]")
            : r.PathAndQuery == "/beans.pbm" ? (200, "P1\n2 2\n0 1\n1 0\n")
            : r.PathAndQuery == "/wp-json/wp/v2/media" && r.Headers["Content-Disposition"] == null ? (400, "{\"code\":\"rest_upload_no_content_disposition\"}")
            : r.PathAndQuery == "/wp-json/wp/v2/media" ? (201, "{\"id\":9,\"guid\":{\"rendered\":\"http://blog.test/beans.jpg\"},\"link\":\"http://blog.test/beans\"}")
            : r.Body.Contains("\"name\":\"\"") ? (400, "{\"code\":\"empty_term_name\"}")
            : (201, "{\"id\":7}"));

        [Fact]
        public async Task AutoGenerate_CreatesPostsForADueCampaign_AndStampsIt()
        {
            var campaign = AutoCampaign(Channel("ch"));

            // The job works with a null context, so it finds due campaigns from the database
            // itself.
            await new AutoCreatePostsJob().Execute(null);

            var repo = new Repository();
            Assert.Single(repo.GetPostsForCampaigns(campaign.ID));
            Assert.NotNull(repo.GetCampaign(campaign.ID).LastPostCreatedOn);
        }

        [Fact]
        public async Task AutoGenerate_SkipsExpiredAndRecentlyGeneratedCampaigns()
        {
            var expired = AutoCampaign(Channel("a"), "Expired");
            // One campaign expired a day ago and the other generated 10 minutes ago. Both changes
            // are made after creation, so UpdateCampaign must save them.
            expired.CampaignExpiresOn = DateTime.Now.AddDays(-1);
            var recent = AutoCampaign(Channel("b"), "Recent");
            recent.LastPostCreatedOn = DateTime.Now.AddMinutes(-10);
            new Repository().UpdateCampaign(expired);
            new Repository().UpdateCampaign(recent);

            await new AutoCreatePostsJob().Execute(null);

            Assert.Equal(0, new Repository().GetPostsCountForACampaign(expired.ID) + new Repository().GetPostsCountForACampaign(recent.ID));
        }

        [Fact]
        public async Task AutoSend_RunsTheCommand_PostsToWordPressBothWays_MailsThePost_AndStampsSends()
        {
            using var wordpress = WordPressFake();
            // The SMTP server listens on loopback at a random port, which the mail channel
            // receives as SMTP_PORT.
            using var smtp = Configuration.Configure().WithAddress(System.Net.IPAddress.Loopback).WithRandomPort().Build();
            var other = AutoCampaign(Command("Runner"), "Other");
            var xmlRpcChannel = Channel("XmlRpc", "WordPress", WordPressKeys(wordpress.Url));
            // UseXMLRPC picks the XML-RPC path for this WordPress channel; the Rest channel leaves
            // it unset and goes through the REST API.
            xmlRpcChannel.UseXMLRPC = true;
            var xmlRpc = AutoCampaign(xmlRpcChannel, "XmlRpc");
            var rest = AutoCampaign(Channel("Rest", "WordPress", WordPressKeys(wordpress.Url)), "Rest");
            var mail = AutoCampaign(Channel("Mail", "WordPressEmail",
                $"WORDPRESS_CATEGORY=News,\nSEND_TO_EMAIL=blog@example.com,\nSMTP_HOST=127.0.0.1,\nSMTP_USERNAME=me@example.com,\nSMTP_PASSWORD=pw,\nSMTP_USESSL=false,\nSMTP_PORT={smtp.Configuration.Port}"), "Mail");
            // The titles carry a quote and an ampersand to test escaping. The XML-RPC post's image
            // lives on the server. The REST post's keywords end with a comma, which the server
            // rejects if it becomes an empty tag name.
            var posts = new[] { Unsent(other, "Say \"hello\""), Unsent(xmlRpc, "ViaXmlRpc & Co", image: wordpress.Url + "beans.pbm"), Unsent(rest, "ViaRest", keywords: "coffee,"), Unsent(mail, "ViaMail") };

            await new AutoSendPostsJob().Execute(null);

            Assert.True(File.Exists(Path.Combine(outDir, "Say \"hello\".sent")));
            var calls = wordpress.Requests.Select(r => r.Method + " " + r.PathAndQuery).ToList();
            Assert.Contains("POST /xmlrpc.php", calls);
            // After newPost returns 42, the XML-RPC path still calls the REST API. It uploads the
            // image, then PATCHes post 42 with featured_media 9.
            Assert.Contains("POST /wp-json/wp/v2/posts/42", calls);
            // The REST post carries category id 3, taken from the categories list for the
            // channel's News category.
            Assert.Contains(wordpress.Requests, r => r.PathAndQuery == "/wp-json/wp/v2/posts" && r.Body.Contains("\"ViaRest\"") && r.Body.Contains("\"categories\":[3]"));
            Assert.Contains(wordpress.Requests, r => r.Body.Contains("metaWeblog.newPost") && r.Body.Contains("<string>ViaXmlRpc &amp; Co</string>"));
            Assert.Contains(wordpress.Requests, r => r.Method == "PATCH" && r.PathAndQuery == "/wp-json/wp/v2/posts/42" && r.Body == "{\"featured_media\":9}");
            Assert.Equal("ViaMail", Assert.Single(smtp.ReceivedEmail).Subject);
            var repo = new Repository();
            // Every campaign is left with no unsent post, including the REST one despite its empty
            // trailing keyword.
            Assert.All(posts, p => Assert.Equal(0, repo.GetUnsentPostCountForCampaign(p.Campaign.ID)));
            Assert.All(new[] { other, xmlRpc, rest, mail }, c => Assert.NotNull(repo.GetCampaign(c.ID).LastPostSentOn));
        }

        [Fact]
        public async Task AutoSend_SkipsExpiredAndRecentCampaigns_AndStalePosts_SendsNothingForAnUnknownPlatform_AndGoesOnPastAFailedSend()
        {
            // The cases are: an expired campaign, one sent 5 minutes ago with a 60-minute
            // interval, one whose post is 5 days old against StaleDays 3, a Myspace platform the
            // program does not handle, and a WordPressEmail channel with no keys, so its send
            // fails.
            var expired = AutoCampaign(Command("a"), "Expired");
            expired.CampaignExpiresOn = DateTime.Now.AddMinutes(-1);
            var recent = AutoCampaign(Command("b"), "Recent");
            recent.LastPostSentOn = DateTime.Now.AddMinutes(-5);
            var stale = AutoCampaign(Command("c"), "Stale");
            stale.StaleDays = 3;
            var unknown = AutoCampaign(Command("d", "Myspace"), "Unknown");
            var broken = AutoCampaign(Channel("e", "WordPressEmail"), "Broken");
            // Only these three were changed after creation, so only they need saving.
            foreach (var c in new[] { expired, recent, stale })
            {
                new Repository().UpdateCampaign(c);
            }
            Unsent(expired, "E");
            Unsent(recent, "R");
            Unsent(stale, "S", daysOld: 5);
            Unsent(unknown, "U");
            Unsent(broken, "B");
            using var log = new LogCapture();

            await new AutoSendPostsJob().Execute(null);

            // No command ran for any campaign, including the unknown platform, whose channel also
            // has a command.
            Assert.Empty(Directory.GetFiles(outDir));
            var repo = new Repository();
            Assert.Equal(new[] { 1, 1, 1 }, new[] { expired, recent, stale }.Select(c => repo.GetUnsentPostCountForCampaign(c.ID)));
            // The unknown platform's post is marked sent and its campaign stamped, though nothing
            // went out.
            Assert.Equal(0, repo.GetUnsentPostCountForCampaign(unknown.ID));
            Assert.NotNull(repo.GetCampaign(unknown.ID).LastPostSentOn);
            // The failed send leaves its post unsent and is logged rather than thrown.
            Assert.Equal(1, repo.GetUnsentPostCountForCampaign(broken.ID));
            Assert.Contains("Stale Post : S was not sent.", log.Text);
            Assert.Contains("Post B was not sent", log.Text);
        }

        /// <summary>
        /// A job that does nothing, so only the scheduling is under test.
        /// </summary>
        private class NoopJob : IJob
        {
            public Task Execute(IJobExecutionContext context) => Task.CompletedTask;
        }

        [Fact]
        public async Task Scheduler_StartsAJobAddedUnderTheSameNameInAnotherCase_AndRejectsAnUnknownName()
        {
            // The job is added under a mixed-case name and started with an upper-case one; the
            // JobKey found is all lower case.
            JobScheduler.Instance.AddJob<NoopJob>("NightlyDigest", TimeSpan.FromHours(1));
            await JobScheduler.Instance.StartJob("NIGHTLYDIGEST");

            // Single expects exactly one scheduler to exist in this process.
            var scheduler = (await new StdSchedulerFactory().GetAllSchedulers()).Single();
            Assert.True(await scheduler.CheckExists(new JobKey("nightlydigest")));
            await Assert.ThrowsAsync<ArgumentException>(() => JobScheduler.Instance.StartJob("NoSuchJob"));
        }
    }
}
