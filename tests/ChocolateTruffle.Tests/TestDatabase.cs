using ChocalateTruffleDAL;
using Microsoft.EntityFrameworkCore;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ChocolateTruffle.Tests
{
    /// <summary>
    /// The program's SQLite file lies under the test's own bin folder; each test starts from an
    /// empty database and makes its own data.
    /// </summary>
    public abstract class TestDatabase
    {
        protected TestDatabase()
        {
            new Repository();
            using var db = new DBContextFactory().CreateDbContext(null);
            db.Attachments.ExecuteDelete();
            db.Posts.ExecuteDelete();
            db.Campaigns.ExecuteDelete();
            db.SocialChannels.ExecuteDelete();
            db.Settings.ExecuteDelete();
        }

        protected static SocialChannel Channel(string name, string platform = "Other", string keys = "", string command = "") =>
            new SocialChannel { ChannelName = name, Platform = platform, APIKeysCommaSeparated = keys, OtherPlatformPostCommand = command };

        protected static Campaign NewCampaign(Repository repo, SocialChannel channel, string title = "Coffee")
        {
            var campaign = new Campaign { Title = title, Description = "Beans and brewing", SocialMediaTargetChannel = channel };
            repo.CreateCampaign(campaign);
            return campaign;
        }
    }
}
