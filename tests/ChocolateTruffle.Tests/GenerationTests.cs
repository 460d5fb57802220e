/*
 * Exercises post generation end to end against the real database. Each test stores a campaign
 * through Stored, runs Generation.GeneratePosts through Generate, then reads back the saved posts
 * and the campaign. Tests that rewrite text point the program's OpenAI calls at a local FakeServer
 * from OpenAiFake. That server's numbered replies let an assertion tell which prompt fed which
 * post field. TestDatabase empties every table first, so each post count here starts from zero.
 */
using System.Text.Json.Nodes;
using ChocalateTruffleDAL;

namespace ChocolateTruffle.Tests
{
    public class GenerationTests : TestDatabase
    {
        /// <summary>
        /// The campaign is tied to the channel read back by name after CreateChannel, not to the
        /// new object that was passed in.
        /// </summary>
        private static Campaign Stored(string source, string promo = "", string pictureSource = "Feed")
        {
            var repo = new Repository();
            repo.CreateChannel(Channel("ch"));
            var campaign = new Campaign
            {
                Title = "Coffee",
                Description = "Beans and brewing",
                PromotionalLinks = promo,
                PostGenerationTitleSource = source,
                PictureSource = pictureSource,
                SocialMediaTargetChannel = repo.GetChannel("ch")
            };
            repo.CreateCampaign(campaign);
            // Callers use the returned object's ID, so the tests rely on CreateCampaign filling ID
            // on this same instance.
            return campaign;
        }

        /// <summary>
        /// Passes the campaign's own fields plus fixed values. The rewrite test finds the 300 as
        /// "300 words" in the article prompt, and the interval test shows that force lets a run go
        /// ahead before the generate interval is up.
        /// </summary>
        private static Task Generate(Campaign c, bool rewrite = false, bool humanize = false, bool force = false) =>
            new Generation().GeneratePosts(c.Title, c.Description, c.PromotionalLinks, c.ID, c.StaleDays, 10, rewrite, humanize, 300, false, false, force);

        /// <summary>An OpenAI endpoint that answers chat prompts with reply-1, reply-2, … and images with one URL.</summary>
        internal static FakeServer OpenAiFake(List<string> prompts, string images = "{\"url\":\"http://images.test/1.png\"}")
        {
            // Any path containing images gets the images text inside the data array, so passing
            // images: "" gives an empty array, which the failure test uses for "no image found".
            var server = new FakeServer(request =>
            {
                if (request.PathAndQuery.Contains("images"))
                {
                    return (200, "{\"created\":1,\"data\":[" + images + "]}");
                }
                // For a chat request, only the content of the first message is recorded as the
                // prompt.
                string prompt = (string)JsonNode.Parse(request.Body)!["messages"]![0]!["content"]!;
                string reply;
                // The reply number is the list count after adding, so the first prompt gets
                // reply-1, the second reply-2, and so on; the lock keeps number and list in step.
                lock (prompts)
                {
                    prompts.Add(prompt);
                    reply = "reply-" + prompts.Count;
                }
                return (200, "{\"id\":\"1\",\"object\":\"chat.completion\",\"created\":1,\"model\":\"m\",\"choices\":[{\"index\":0,\"message\":{\"role\":\"assistant\",\"content\":\"" + reply + "\"},\"finish_reason\":\"stop\"}]}");
            });
            // Setting OPENAI_BASE_DOMAIN to this server's address is what sends the program's
            // OpenAI requests here.
            Environment.SetEnvironmentVariable("OPENAI_BASE_DOMAIN", server.Url);
            return server;
        }

        [Fact]
        public async Task CampaignTitle_GivesOnePost_AndAnUnknownCampaignNone()
        {
            var campaign = Stored("Campaign Title");
            await Generate(campaign);
            // An ID that matches no campaign must produce no posts and no exception.
            await new Generation().GeneratePosts("Coffee", "", "", "no-such-campaign", 0);

            // With the Campaign Title source, the single post takes the campaign's title as its
            // SourceTitle.
            var post = Assert.Single(new Repository().GetPostsForCampaigns(campaign.ID));
            Assert.Equal("Coffee", post.SourceTitle);
            Assert.NotNull(new Repository().GetCampaign(campaign.ID).LastPostCreatedOn);
        }

        [Fact]
        public async Task PromotionalKeywords_GiveAPostPerKeyword_LinkedToTheFirstUrl()
        {
            // Of the four entries, only the two without a domain become posts, and both link to
            // example.com/buy, the first link in the list.
            var campaign = Stored("Promotional Keywords", "example.com/buy, best beans, shop.example.org, dark roast");
            await Generate(campaign);

            var posts = new Repository().GetPostsForCampaigns(campaign.ID);
            Assert.Equal(new[] { "best beans", "dark roast" }, posts.Select(p => p.SourceTitle).OrderBy(t => t));
            Assert.All(posts, p => Assert.Equal("example.com/buy", p.PostURL));

            // A list with no link at all leaves PostURL empty; force lets this second run go ahead
            // although the first run has just stamped the campaign.
            campaign.PromotionalLinks = "espresso";
            new Repository().UpdateCampaign(campaign);
            await Generate(campaign, force: true);
            Assert.Equal(string.Empty, new Repository().GetPostsForCampaigns(campaign.ID).Single(p => p.SourceTitle == "espresso").PostURL);
        }

        [Fact]
        public async Task Rewriting_TakesArticleTitleKeywordsAndImageFromTheLlm()
        {
            var prompts = new List<string>();
            RepositoryTests.SaveAsApiKeysView(APIKeysEnum.OpenAIAPIKey, "sk-dialog");
            using var openAi = OpenAiFake(prompts);
            // With dalle as the picture source, the image request goes to this same server's
            // images path.
            var campaign = Stored("Campaign Title", pictureSource: "dalle");

            await Generate(campaign, rewrite: true);

            var post = Assert.Single(new Repository().GetPostsForCampaigns(campaign.ID));
            // The replies are used in prompt order: the article is reply-1, and it feeds the title
            // prompt; the title is reply-2, and it feeds the keyword prompt.
            Assert.Equal(("reply-1", "reply-2", "reply-3"), (post.SocialPostContent, post.Title, post.Keywords));
            Assert.Equal("http://images.test/1.png", post.SocialPostImageLink);
            Assert.StartsWith(PromptDefaults.ArticlePrompt.Substring(0, 20), prompts[0]);
            Assert.Contains("300 words", prompts[0]);
            Assert.Contains("reply-1", prompts[1]);
            Assert.Contains("reply-2", prompts[2]);
            // The key saved through the settings path is sent as a Bearer token.
            Assert.Equal("Bearer sk-dialog", openAi.Requests[0].Headers["Authorization"]);
        }

        [Fact]
        public void PageText_KeepsOnlyHeadingSections_AndDropsScripts()
        {
            using var page = new FakeServer(_ => (200, "<html><head><title>Brew</title></head><body><header>Menu</header><h1>Beans</h1><p>Roast them.</p><hr><h2>Water</h2>Hot</body></html>"));

            // Only the title, empty Keywords and Description labels, and each heading with the
            // text up to the next heading are kept; the header's Menu text is dropped.
            Assert.Equal("Title: BrewKeywords: Description: Heading: BeansContent: Roast them.Heading: WaterContent: Hot", ArticleExtractor.ExtractArticle(page.Url));
            // Script contents are removed along with the tags.
            Assert.Equal("Hi", HtmlParser.GetPlainText("<p>Hi</p><script>alert('x');</script>"));
        }

        [Fact]
        public async Task Generation_WaitsOnTheGenerateInterval_UnlessForced()
        {
            var campaign = Stored("Campaign Title");
            // The last generation was 90 minutes ago with a 60-minute interval, so the first run
            // is due.
            campaign.LastPostCreatedOn = DateTime.Now.AddMinutes(-90);
            campaign.AutoGenerateIntervalInMinutes = 60;
            campaign.AutoPostIntervalInMinutes = 1440;
            new Repository().UpdateCampaign(campaign);

            await Generate(campaign);
            Assert.Single(new Repository().GetPostsForCampaigns(campaign.ID));
            // The first run has just restamped LastPostCreatedOn, so this immediate second run is
            // not due and adds nothing.
            await Generate(campaign);
            Assert.Single(new Repository().GetPostsForCampaigns(campaign.ID));
            await Generate(campaign, force: true);
            Assert.Equal(2, new Repository().GetPostsCountForACampaign(campaign.ID));
        }

        /// <summary>
        /// undetectable.ai, Pixabay and Google have fixed addresses that cannot be reached here:
        /// their failure is logged and the post is still saved, as it is when no image is found.
        /// </summary>
        [Theory]
        [InlineData("pixabay")]
        [InlineData("Feed")]
        [InlineData("dalle")]
        public async Task UnreachableServicesOrNoImage_AreLoggedNotThrown(string pictureSource)
        {
            var prompts = new List<string>();
            RepositoryTests.SaveAsApiKeysView(APIKeysEnum.OpenAIAPIKey, "sk-dialog");
            // An empty images list means the dalle source finds no picture.
            using var openAi = OpenAiFake(prompts, images: "");
            using var log = new LogCapture();
            var campaign = Stored("Campaign Title", pictureSource: pictureSource);

            await Generate(campaign, rewrite: true, humanize: true);

            var post = Assert.Single(new Repository().GetPostsForCampaigns(campaign.ID));
            Assert.Equal("reply-1", post.SocialPostContent);
            Assert.Equal(string.Empty, post.SocialPostImageLink);
            // The added newline lets the check match an empty image link even when it is the last
            // logged line.
            Assert.Contains("Image Link : \n", log.Text + "\n");
        }
    }
}
