/*
 * Tests the posting helpers without reaching any outside service. They cover the HTML preview, the
 * parsing of channel key strings into key classes, and how both WordPress posters stop when keys
 * are missing. They also cover prompts chosen per channel with their placeholders filled, and how
 * the Facebook and Twitter posters report failure.
 */
using ChocalateTruffleDAL;
using ChocolateTruffleDAL;

namespace ChocolateTruffle.Tests
{
    public class PostingTests : TestDatabase
    {
        [Fact]
        public void PostPreview_ShowsThePostsValuesHtmlEncoded()
        {
            // The arguments carry markup, quotes and an ampersand in the URL, so the encoding of
            // each field can be checked.
            string page = ReportGenerator.GenerateSocialMediaPost("http://img.test/a.png?x=1&y=2", "http://news.test/a", "Beans <b>& Brews</b>",
                "Source \"One\"", "Line <script>", "coffee,beans", "18/12/2026", "17/12/2026");

            Assert.Contains("Beans &lt;b&gt;&amp; Brews&lt;/b&gt;", page);
            Assert.Contains("Line &lt;script&gt;", page);
            // The & in the image URL is encoded inside the attribute, while the plain link appears
            // unchanged.
            Assert.Contains("src=\"http://img.test/a.png?x=1&amp;y=2\"", page);
            Assert.Contains("href=\"http://news.test/a\"", page);
            Assert.Contains("Source &quot;One&quot;", page);
            Assert.Contains("coffee,beans", page);
            Assert.Contains("17/12/2026", page);
            // The raw script tag from the content must not appear anywhere on the page.
            Assert.DoesNotContain("<script>", page);
        }

        [Fact]
        public void KeyClasses_ReadTheChannelTemplates()
        {
            // WordPress values come in angle brackets with spaces around entries, while the other
            // formats use bare values; every class must yield the bare value.
            var wordpress = new WordpressKeys("WORDPRESS_URL=<http://example.com>,\n WORDPRESS_CATEGORY=<post_category>,\n WORDPRESS_USERNAME=<your_username>, \n WORDPRESS_PASSWORD=<your_password>");
            var email = new WordpressEmailKeys("WORDPRESS_CATEGORY=BlogCategory,\nSEND_TO_EMAIL=mysecretemail@mywrodpresssite.com,\nSMTP_HOST=smtp.gmail.com,\nSMTP_USERNAME=example@gmail.com,\nSMTP_PASSWORD=mygmailpassword,\nSMTP_USESSL=true,\nSMTP_PORT=465");
            var facebook = new FacebookKeys("PAGE_GROUP_ID=Value,\nFACEBOOK_PAGE_ACCESSTOKEN=Token");
            var twitter = new TwitterKeys("TWITTER_API_KEY=k,\nTWITTER_API_SECRET=s,\nTWITTER_ACCESS_TOKEN=t,\nTWITTER_ACCESS_TOKEN_SECRET=ts");

            Assert.Equal(("http://example.com", "post_category", "your_username", "your_password"),
                (wordpress.WORDPRESS_URL, wordpress.WORDPRESS_CATEGORY, wordpress.WORDPRESS_USERNAME, wordpress.WORDPRESS_PASSWORD));
            Assert.Equal(("BlogCategory", "mysecretemail@mywrodpresssite.com", "smtp.gmail.com", "example@gmail.com", "mygmailpassword", true, 465),
                (email.WORDPRESS_CATEGORY, email.SEND_TO_EMAIL, email.SMTP_HOST, email.SMTP_USERNAME, email.SMTP_PASSWORD, email.SMTP_USESSL, email.SMTP_PORT));
            Assert.Equal(("Value", "Token"), (facebook.PAGE_GROUP_ID, facebook.FACEBOOK_PAGE_ACCESSTOKEN));
            Assert.Equal(("k", "s", "t", "ts"), (twitter.TWITTER_API_KEY, twitter.TWITTER_API_SECRET, twitter.TWITTER_ACCESS_TOKEN, twitter.TWITTER_ACCESS_TOKEN_SECRET));
            // A missing key reads as empty or false, and a port that is not a number reads as 0.
            Assert.Equal((string.Empty, false, 0), (new WordpressEmailKeys("SMTP_PORT=abc").SMTP_HOST, new WordpressEmailKeys("").SMTP_USESSL, new WordpressEmailKeys("SMTP_PORT=abc").SMTP_PORT));
        }

        [Fact]
        public async Task MissingWordPressKeys_StopThePostOfBothPosters()
        {
            using var wordpress = new FakeServer(r => (200, "{}"));
            // WORDPRESS_CATEGORY is absent, so both posters must stop before any request.
            var channel = Channel("Blog", "WordPress", $"WORDPRESS_URL=<{wordpress.Url}>, WORDPRESS_USERNAME=<editor>, WORDPRESS_PASSWORD=<secret>");
            new Repository().CreateChannel(channel);
            using var log = new LogCapture();

            await new PostOnWordpress().CreateWordPressPost(channel, "T", "A", "", new[] { "k" }, Array.Empty<string>());
            await new PostOnWordpressPCL().CreateWordPressPost(channel, "T", "A", "", new[] { "k" }, Array.Empty<string>());

            Assert.Empty(wordpress.Requests);
            // Splitting on a phrase gives one more part than the phrase occurs, so 2 means each
            // poster logged it once.
            Assert.Equal(2, log.Text.Split("Post not sent on WordPress").Length - 1);
        }

        [Fact]
        public void PromptDefaults_PreferTheChannelsPrompt_AndFillPlaceholdersInAnyCase()
        {
            var repo = new Repository();
            var channel = Channel("c");
            // The placeholders use other letter cases than the value names, and GetPrompt still
            // fills them.
            channel.TitleCreationPrompt = "Name [generatedtitle] for [CAMPAIGNTITLE]";
            channel.ArticleCreationPrompt = "Tweet about [SourceTitle]";
            repo.CreateChannel(channel);
            var campaign = NewCampaign(repo, repo.GetChannel("c"));
            var values = new List<Tuple<string, string>>
            {
                new("GeneratedTitle", "Dark Roast"), new("CampaignTitle", "Coffee"), new("SourceTitle", "Beans"),
                new("GeneratedArticle", "All about beans"),
            };

            Assert.Equal("Name Dark Roast for Coffee", PromptDefaults.GetPrompt(PromptTypeEnum.Title, values, campaign.ID));
            Assert.Equal("Tweet about Beans", PromptDefaults.GetPrompt(PromptTypeEnum.NewsTweet, values, campaign.ID));
            // The channel sets no keyword prompt, yet the result holds both values and no bracket,
            // so every placeholder in it was filled.
            string keywordPrompt = PromptDefaults.GetPrompt(PromptTypeEnum.Keyword, values, campaign.ID);
            Assert.Contains("Dark Roast", keywordPrompt);
            Assert.Contains("All about beans", keywordPrompt);
            Assert.DoesNotContain("[", keywordPrompt);
        }

        /// <summary>Facebook and Twitter have fixed addresses that cannot be reached here.</summary>
        [Fact]
        public async Task FacebookAndTwitter_ReportAndLogTheirFailure()
        {
            // One key string holds both Facebook and Twitter keys, so the same channel serves both
            // posters.
            var channel = Channel("social", "Facebook", "PAGE_GROUP_ID=1,FACEBOOK_PAGE_ACCESSTOKEN=t,TWITTER_API_KEY=k,TWITTER_API_SECRET=s,TWITTER_ACCESS_TOKEN=a,TWITTER_ACCESS_TOKEN_SECRET=b");
            using var log = new LogCapture();

            // Both posters return false when the service cannot be reached, rather than throwing.
            Assert.False(await FacebookPost.PostArticleOnFacebook(channel, "T", "http://news.test/a", Array.Empty<string>(), new[] { "k" }, ArticleType.HeadlineWithLink));
            Assert.False(await ChocalateTruffleDAL.Posting.PostOnTwitter.PostTweet(channel, "Hello", null, new[] { "coffee" }));

            Assert.Contains("Error: ", log.Text);
            Assert.Contains("Error sending post to Twitter", log.Text);
        }
    }
}
