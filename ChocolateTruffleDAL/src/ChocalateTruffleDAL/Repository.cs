/*
 * Wraps one SocialBotSqliteDBContext for every read and write of campaigns, posts, channels,
 * settings and attachments. The first instance in the process applies pending migrations, and
 * after that a static flag stops the check from running again. Each write method saves at once.
 * Methods that take an entity with a related campaign or channel attach that related object first,
 * so EF Core treats it as existing. List methods page with Skip((page - 1) * size).Take(size).
 */
using Microsoft.EntityFrameworkCore;

namespace ChocalateTruffleDAL
{
    public class Repository
    {
        /// <summary>
        /// Static, so the migration runs once per process and not once per repository.
        /// </summary>
        private static bool migrationCheckDone = false;
        /// <summary>
        /// Stays null until dbContext is first used, unless a context is passed to the constructor.
        /// </summary>
        private SocialBotSqliteDBContext? _dbContext;

        private void CreateAndMigrate()
        {            
            if (!migrationCheckDone)
            {
                // Creates the database and tables, or brings them up to the latest migration,
                // before any query runs.
                dbContext.Database.Migrate();
                migrationCheckDone = true;
            }            
        }

        /// <summary>
        /// The context comes lazily from DBContextFactory, so its first access inside
        /// CreateAndMigrate creates it.
        /// </summary>
        public Repository()
        {
            this.CreateAndMigrate();
        }

        public Repository(SocialBotSqliteDBContext dbContext)
        {
            // Set before CreateAndMigrate so the migration runs on the supplied context rather
            // than on one from the factory.
            this.dbContext = dbContext;
            this.CreateAndMigrate();
        }

        private SocialBotSqliteDBContext dbContext
        {
            get
            {
                if (_dbContext == null)
                {
                    DBContextFactory factory = new DBContextFactory();
                    _dbContext = factory.CreateDbContext(null);
                }
                return _dbContext;
            }
            set
            {
                _dbContext = value;
            }
        }

        //Counting
        public int GetCampaignCount() {
            return dbContext.Campaigns.Count();
        }

        public int GetUnsentPostCountForCampaign(string campaignID)
        {
            // A post counts as unsent while LastPostedOn is still null.
            int totalCount = dbContext.Posts.Where(x => x.Campaign.ID == campaignID && x.LastPostedOn == null).Count();
            return totalCount;
        }

        public List<Post> GetUnsentPostsForCampaign(string campaignID, int noOfRecordsPerPage = 5, int pageNumber = 1)
        {
            // Newest first. For example, page 2 with a size of 5 skips 5 posts and returns posts 6
            // to 10. The campaign and its channel are loaded with each post.
            var posts = dbContext.Posts.Where(x => x.Campaign.ID == campaignID && x.LastPostedOn == null).OrderByDescending(x => x.CreatedOn).Skip((pageNumber - 1) * noOfRecordsPerPage).Take(noOfRecordsPerPage).Include(x => x.Campaign).Include(x => x.Campaign.SocialMediaTargetChannel).ToList();
            return posts;
        }

        public int GetPostsCountForACampaign(string campaignID)
        {
            var totalCount = dbContext.Posts.Where(x => x.Campaign.ID == campaignID).Count();
            return totalCount;
        }

        public List<Campaign> GetCampaigns(int noOfRecordsPerPage = 20, int pageNumber = 1) {
            // Page 3 with 20 per page skips 40 rows and returns up to 20, with the channel loaded
            // for each campaign.
            List<Campaign> campaigns = dbContext.Campaigns.OrderByDescending(x => x.CreateOn).Skip((pageNumber - 1) * noOfRecordsPerPage).Take(noOfRecordsPerPage).Include(x=>x.SocialMediaTargetChannel).ToList();            
            return campaigns;
        }

        public List<Campaign> GetCampaignsWithAutoGeneratePosts(int noOfRecordsPerPage = 20, int pageNumber = 1)
        {
            List<Campaign> campaigns = dbContext.Campaigns.Where(x => x.AutoGeneratePosts == true).OrderByDescending(x => x.CreateOn).Skip((pageNumber - 1) * noOfRecordsPerPage).Take(noOfRecordsPerPage).Include(x => x.SocialMediaTargetChannel).ToList();
            return campaigns;
        }

        public int GetCampaignCountWithAutoGeneratePosts()
        {
            int totalCount = dbContext.Campaigns.Where(x=>x.AutoGeneratePosts==true).Count();
            return totalCount;
        }

        public List<Campaign> GetCampaignsWithAutoSendPosts(int noOfRecordsPerPage = 20, int pageNumber = 1)
        {
            List<Campaign> campaigns = dbContext.Campaigns.Where(x => x.AutoPostOnSocialMedia == true).OrderByDescending(x => x.CreateOn).Skip((pageNumber - 1) * noOfRecordsPerPage).Take(noOfRecordsPerPage).Include(x => x.SocialMediaTargetChannel).ToList();
            return campaigns;
        }

        public int GetCampaignCountWithAutoSendPosts()
        {
            int totalCount = dbContext.Campaigns.Where(x => x.AutoPostOnSocialMedia == true).Count();
            return totalCount;
        }

        public List<Post> GetPostsForCampaigns(string campaignID, int recordsPerPage = 20, int pageNumber = 1)
        {
            // Posts are paged in the order they were stored.
            var posts = dbContext.Posts.Where(x => x.Campaign.ID == campaignID).OrderBy(x => x.id).Skip((pageNumber - 1) * recordsPerPage).Take(recordsPerPage).Include(x=>x.Campaign).Include(x=>x.Campaign.SocialMediaTargetChannel).ToList();
            return posts;
        }        

        public SocialChannel? GetCampaignChannel(string campaignID)
        {
            // Returns null when no campaign has this ID or the campaign has no channel.
            var channel = dbContext.Campaigns.Where(x => x.ID == campaignID).Include(x => x.SocialMediaTargetChannel).Select(x=>x.SocialMediaTargetChannel).FirstOrDefault();
            return channel;
        }

        public Campaign? GetCampaign(string id)
        {
            // Only the campaign row is queried; the channel is not included here.
            return dbContext.Campaigns.Where(x => x.ID == id).FirstOrDefault();
        }

        public List<SocialChannel> GetChannels()
        {
            var channels = dbContext.SocialChannels.ToList();
            return channels;
        }

        public SocialChannel? GetChannel(string channelName)
        {
            return dbContext.SocialChannels.Where(x => x.ChannelName == channelName).FirstOrDefault();
        }

        public void CreateCampaign(Campaign campaign)
        {
            // Attaching marks the existing channel as Unchanged. Without it, Add would mark the
            // channel as Added, and SaveChanges would try to insert a second row with the same
            // ChannelName.
            if (campaign.SocialMediaTargetChannel != null)
            {
                dbContext.Attach(campaign.SocialMediaTargetChannel);
            }
            dbContext.Campaigns.Add(campaign);
            dbContext.SaveChanges();
        }

        public void DeleteCampaign(Campaign campaign)
        {
            dbContext.Entry(campaign).State = EntityState.Deleted;
            // true is acceptAllChangesOnSuccess, which is also what SaveChanges() uses.
            dbContext.SaveChanges(true);
        }

        public void UpdateCampaign(Campaign campaign)
        {
            // The same attach as in CreateCampaign, so the channel row itself is not inserted.
            if (campaign.SocialMediaTargetChannel != null)
            {
                dbContext.Attach(campaign.SocialMediaTargetChannel);
            }
            dbContext.Entry(campaign).State = EntityState.Modified;
            dbContext.SaveChanges();
        }

        public void UpdatePost(Post post)
        {
            if (post.Campaign != null)
            {
                // Attaching marks the campaign as existing so that it is not inserted when the
                // post is updated.
                dbContext.Attach(post.Campaign);
            }
            dbContext.Posts.Update(post);
            dbContext.SaveChanges();
        }

        public void DeletePost(Post post)
        {
            dbContext.Posts.Remove(post);            
            dbContext.SaveChanges();
        }

        public void CreatePost(Post post)
        {
            if (post.Campaign != null)
            {
                // Attaching marks the campaign as existing, so only the post is inserted.
                dbContext.Attach(post.Campaign);
            }
            dbContext.Posts.Add(post);
            dbContext.SaveChanges();
        }

        public void CreateChannel(SocialChannel channel)
        {            
            dbContext.SocialChannels.Add(channel);
            dbContext.SaveChanges();
        }

        public void DeleteChannel(SocialChannel channel)
        {
            dbContext.SocialChannels.Remove(channel);
            dbContext.SaveChanges();
        }

        public void UpdateChannel(SocialChannel channel)
        {
            dbContext.SocialChannels.Update(channel);
            dbContext.SaveChanges();
        }

        //Settings
        public void SaveSettings(List<Setting> settings)
        {
            // Adds a new row for each item with no check for existing names. GetSettingValue reads
            // the newest row, so a name saved twice resolves to the later value.
            this.dbContext.Settings.AddRange(settings);
            this.dbContext.SaveChanges();
        }

        public void SaveSetting(Setting setting)
        {
            this.dbContext.Settings.Add(setting);
            this.dbContext.SaveChanges();
        }

        public void DeleteAllSettings()
        {
            // ExecuteDelete sends the DELETE straight to the database without tracking. The filter
            // matches every row because SettingName is required, and the SaveChanges after it only
            // flushes other pending changes.
            this.dbContext.Settings.Where(x => x.SettingName != null).ExecuteDelete();
            this.dbContext.SaveChanges();
        }

        public void UpdateSetting(Setting setting)
        {
            // Changes every row with this name. When no row has the name, nothing is written,
            // because no row is inserted.
            var settingsToUpdate = this.dbContext.Settings.Where(x => x.SettingName == setting.SettingName).ToList();
            foreach (var item in settingsToUpdate)
            {
                item.SettingValue = setting.SettingValue;
            }
            this.dbContext.Settings.UpdateRange(settingsToUpdate);
            this.dbContext.SaveChanges();
        }

        public void DeleteSetting(string settingName)
        {
            // Deletes all rows with this name at once, outside the change tracker.
            this.dbContext.Settings.Where(x => x.SettingName.Equals(settingName)).ExecuteDelete();
            this.dbContext.SaveChanges();
        }

        public string? GetSettingValue(string settingName)
        {
            string result = string.Empty;            
            // When a name has several rows, the one with the highest Id wins.
            var settingValue = dbContext.Settings.Where(x => x.SettingName.Equals(settingName)).OrderByDescending(x => x.Id).Select(x => x.SettingValue).FirstOrDefault();
            // Missing and empty values both come back as string.Empty, never null.
            if (!string.IsNullOrEmpty(settingValue))
            {
                result = settingValue;
            }
            return result;
        }

        public bool PostExistForSourceArticle(string articleURL, string campaignName)
        {
            var result = false;
            // campaignName is matched against Campaign.ID. URLs are compared without case, so a
            // link that differs only in case counts as present.
            var results = dbContext.Posts.Where(x => x.Campaign.ID == campaignName && x.PostURL.ToLower() == articleURL.ToLower()).Count();
            if (results > 0)
            {
                result = true;
            }
            return result;
        }

        public void SaveAttachement(Campaign currentCampaign, string description, string filePath)
        {
            // Nothing is saved when the campaign is null or filePath is null or empty.
            if (currentCampaign != null && !string.IsNullOrEmpty(filePath))
            {
                // Attached so that the campaign is referenced, not inserted, when the attachment
                // is added.
                dbContext.Attach(currentCampaign);
                DAL.Attachment attachment = new DAL.Attachment();
                attachment.CampaignReferenced = currentCampaign;
                attachment.Description = description;
                attachment.FileShortcut = filePath;
                dbContext.Attachments.Add(attachment);
                dbContext.SaveChanges();
            }
        }

        public void DeleteAttachment(string id)
        {
            // Unknown IDs are ignored.
            DAL.Attachment? dbAttachment = dbContext.Attachments.Where(x => x.ID == id).FirstOrDefault();
            if (dbAttachment != null)
            {
                dbContext.Attachments.Remove(dbAttachment);
                dbContext.SaveChanges();
            }
        }

        public List<DAL.Attachment> GetAllAttachments(Campaign campaign)
        {
            // A null campaign yields an empty list without running a query.
            if (campaign != null) {
                var savedAttachments = dbContext.Attachments.Where(x => x.CampaignReferenced.ID == campaign.ID).ToList();
                    return savedAttachments;
            }
            return new List<DAL.Attachment>();
        }
    }
}
