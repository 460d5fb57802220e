/*
 * Covers Repository's create, read, update and delete for channels, campaigns, posts, settings and
 * attachments. Most steps use a fresh Repository, so each assertion does not depend on one
 * instance's objects. The campaign test also keeps one campaign object across several repositories
 * while its posts change. SaveAsApiKeysView is shared with GenerationTests to store the OpenAI
 * key.
 */
using ChocalateTruffleDAL;

namespace ChocolateTruffle.Tests
{
    public class RepositoryTests : TestDatabase
    {
        [Fact]
        public void Channels_CreateEditDeleteList()
        {
            // A channel is loaded by one repository, edited and saved through another, then listed
            // from a third. Exactly one channel with the new keys shows the update replaced it.
            new Repository().CreateChannel(Channel("Blog", "WordPress", "WORDPRESS_URL=a"));
            var channel = new Repository().GetChannel("Blog");
            channel.APIKeysCommaSeparated = "WORDPRESS_URL=b";
            new Repository().UpdateChannel(channel);

            Assert.Equal("WORDPRESS_URL=b", Assert.Single(new Repository().GetChannels()).APIKeysCommaSeparated);
            var repo = new Repository();
            // The channel to delete comes from the same repository's list.
            repo.DeleteChannel(repo.GetChannels()[0]);
            Assert.Empty(new Repository().GetChannels());
        }

        [Fact]
        public void Campaigns_CreateWithExistingChannel_UpdateDelete_PageOf12()
        {
            new Repository().CreateChannel(Channel("Feed"));
            var channel = new Repository().GetChannels()[0];
            new Repository().CreateChannel(Channel("Blog"));
            // Thirteen campaigns with CreateOn a minute apart, so their order is known.
            for (int i = 0; i < 13; i++)
            {
                new Repository().CreateCampaign(new Campaign { Title = "C" + i, SocialMediaTargetChannel = channel, CreateOn = DateTime.Now.AddMinutes(i) });
            }

            var repo = new Repository();
            Assert.Equal(2, repo.GetChannels().Count);
            Assert.Equal(13, repo.GetCampaignCount());
            // Page size 12, page 1: newest first, so C12 leads the first page and only C0 is left
            // for page 2.
            var firstPage = repo.GetCampaigns(12, 1);
            Assert.Equal(12, firstPage.Count);
            Assert.Equal("C12", firstPage[0].Title);
            Assert.Equal("C0", Assert.Single(repo.GetCampaigns(12, 2)).Title);

            firstPage[0].Title = "Renamed";
            repo.UpdateCampaign(firstPage[0]);
            // firstPage[1] is C11, so removing it leaves 12 campaigns.
            repo.DeleteCampaign(firstPage[1]);
            var after = new Repository();
            Assert.Equal(12, after.GetCampaignCount());
            Assert.Equal("Renamed", after.GetCampaign(firstPage[0].ID).Title);
            // The renamed campaign keeps the channel it was created with, Feed.
            Assert.Equal("Feed", after.GetCampaignChannel(firstPage[0].ID).ChannelName);

            // As MainWindow: one campaign object kept while its posts are saved, edited and deleted.
            var campaign = firstPage[0];
            new Repository().CreatePost(new Post { SourceTitle = "Kept", SocialPostContent = "first", Campaign = campaign });
            new Repository().CreatePost(new Post { SourceTitle = "Gone", SocialPostContent = "x", Campaign = campaign });
            var posts = new Repository().GetPostsForCampaigns(campaign.ID);
            var kept = posts.Single(p => p.SourceTitle == "Kept");
            kept.SocialPostContent = "edited";
            new Repository().UpdatePost(kept);
            new Repository().DeletePost(posts.Single(p => p.SourceTitle == "Gone"));
            // Pointing the kept object at another channel and saving must move the campaign to
            // Blog.
            campaign.SocialMediaTargetChannel = new Repository().GetChannel("Blog");
            new Repository().UpdateCampaign(campaign);

            Assert.Equal("edited", Assert.Single(new Repository().GetPostsForCampaigns(campaign.ID)).SocialPostContent);
            Assert.Equal("Blog", new Repository().GetCampaignChannel(campaign.ID).ChannelName);
            new Repository().DeleteCampaign(campaign);
            // Deleting the campaign leaves 11 campaigns and no posts under its ID.
            Assert.Equal((11, 0), (new Repository().GetCampaignCount(), new Repository().GetPostsCountForACampaign(campaign.ID)));
        }

        [Fact]
        public void Posts_CreateUpdateDelete_ListPage_CountUnsent()
        {
            var repo = new Repository();
            repo.CreateChannel(Channel("c"));
            var campaign = NewCampaign(repo, repo.GetChannel("c"));
            for (int i = 0; i < 3; i++)
            {
                new Repository().CreatePost(new Post { SourceTitle = "S" + i, SocialPostContent = "text", Campaign = campaign });
            }

            // Page size 2, page 1, out of the three posts.
            var posts = new Repository().GetPostsForCampaigns(campaign.ID, 2, 1);
            Assert.Equal(2, posts.Count);
            // Setting LastPostedOn marks this post as sent, so after the delete one of the two
            // remaining posts counts as unsent.
            posts[0].LastPostedOn = DateTime.Now;
            posts[0].Title = "Edited";
            var edit = new Repository();
            edit.UpdatePost(posts[0]);
            edit.DeletePost(posts[1]);

            var check = new Repository();
            Assert.Equal(2, check.GetPostsCountForACampaign(campaign.ID));
            Assert.Equal(1, check.GetUnsentPostCountForCampaign(campaign.ID));
            Assert.Equal("Edited", check.GetPostsForCampaigns(campaign.ID).Single(p => p.LastPostedOn != null).Title);
            // The edited object from the first repository must equal the one read back by another
            // repository, so the HashSet finds it.
            Assert.Contains(posts[0], new HashSet<Post>(check.GetPostsForCampaigns(campaign.ID)));
        }

        [Fact]
        public void Settings_SavedAsTheDialogDoes_AreReadBack_NewestWins_MissingIsEmpty()
        {
            // The same key is saved twice through the dialog's path, and the second value must
            // win.
            SaveAsApiKeysView(APIKeysEnum.OpenAIAPIKey, "old");
            SaveAsApiKeysView(APIKeysEnum.OpenAIAPIKey, "sk-new");
            var repo = new Repository();
            // SaveSetting is called twice for one name with no delete in between, and the later
            // value must still win.
            repo.SaveSetting(new Setting { SettingName = "Twice", SettingValue = "first" });
            repo.SaveSetting(new Setting { SettingName = "Twice", SettingValue = "second" });

            Assert.Equal("sk-new", repo.GetSettingValue(APIKeysEnum.OpenAIAPIKey.ToString()));
            Assert.Equal("second", repo.GetSettingValue("Twice"));
            // A setting that was never saved reads as an empty string.
            Assert.Equal(string.Empty, repo.GetSettingValue(APIKeysEnum.PixbayAPIKey.ToString()));
        }

        /// <summary>As APIKeysView's save: each name is deleted, then the list is saved.</summary>
        internal static void SaveAsApiKeysView(APIKeysEnum name, string value)
        {
            var settings = new List<Setting> { new Setting { SettingName = name.ToString(), SettingValue = value } };
            var repo = new Repository();
            foreach (var item in settings)
            {
                repo.DeleteSetting(item.SettingName);
            }
            repo.SaveSettings(settings);
        }

        [Fact]
        public void Attachments_SaveListDelete_UnknownIdIgnored()
        {
            var repo = new Repository();
            repo.CreateChannel(Channel("c1"));
            var campaign = NewCampaign(repo, repo.GetChannel("c1"));

            new Repository().SaveAttachement(campaign, "brochure", "/tmp/brochure.pdf");
            var saved = new Repository().GetAllAttachments(campaign);

            Assert.Equal("/tmp/brochure.pdf", Assert.Single(saved).FileShortcut);
            // An unknown ID raises no error and removes nothing.
            new Repository().DeleteAttachment("no-such-id");
            Assert.Single(new Repository().GetAllAttachments(campaign));
            new Repository().DeleteAttachment(saved[0].ID);
            Assert.Empty(new Repository().GetAllAttachments(campaign));
        }
    }
}
