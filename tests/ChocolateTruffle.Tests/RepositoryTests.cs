using ChocalateTruffleDAL;

namespace ChocolateTruffle.Tests
{
    public class RepositoryTests : TestDatabase
    {
        [Fact]
        public void Attachments_SaveListDelete()
        {
            var repo = new Repository();
            var channel = Channel("c1");
            repo.CreateChannel(channel);
            var campaign = NewCampaign(repo, channel);

            repo.SaveAttachement(campaign, "brochure", "/tmp/brochure.pdf");
            var saved = repo.GetAllAttachments(campaign);

            Assert.Equal("brochure", Assert.Single(saved).Description);
            repo.DeleteAttachment("no-such-id");
            Assert.Single(repo.GetAllAttachments(campaign));
            repo.DeleteAttachment(saved[0].ID);
            Assert.Empty(new Repository().GetAllAttachments(campaign));
        }
    }
}
