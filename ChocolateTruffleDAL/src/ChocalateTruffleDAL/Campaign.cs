/*
 * Entity for a campaign row: its content-generation and auto-posting settings, the channel it
 * publishes to and the posts generated for it. Two instances are equal when their IDs match, and a
 * campaign prints as its title.
 */
using System.ComponentModel.DataAnnotations;

namespace ChocalateTruffleDAL
{
    public class Campaign
    {
        public override string ToString()
        {
            return this.Title;
        }

        /// <summary>
        /// Compares by ID only, so a copy loaded separately equals the tracked one.
        /// </summary>
        public override bool Equals(object? obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (obj is Campaign && (obj as Campaign).ID == this.ID)
            {
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return this.ID.GetHashCode();
        }
        /// <summary>
        /// The key is a new GUID string for each instance, so a campaign has its ID before it is
        /// ever saved.
        /// </summary>
        [Key]
        [Required]
        [MaxLength(50)]
        public string ID { get; set; } = Guid.NewGuid().ToString();

        [Required]
        [MaxLength(100)]
        public string Title { get; set; } = string.Empty;

        [MaxLength(300)]
        public string Description { get; set; } = string.Empty;

        [MaxLength(100)]
        public string PromotionalLinks { get; set; } = string.Empty;

        public string PostGenerationTitleSource { get; set; } = "FeedTitle";

        public string PictureSource { get; set; } = "Feed";

        public string GPTModel { get; set; } = "GPT_3.5Turbo";
        
        public float Temprature { get; set; } = 0.5f;

        /// <summary>
        /// Set in local time when the object is built, and the paging queries sort on it newest
        /// first.
        /// </summary>
        [Required]
        public System.DateTime CreateOn { get; set; } = System.DateTime.Now;

        public int AutoGenerateIntervalInMinutes { get; set; } = 1440; // Once in a day

        public int StaleDays { get; set; }

        /// <summary>
        /// Navigation to the channel row keyed by ChannelName. The repository attaches it before
        /// saving so that an existing channel is not inserted again.
        /// </summary>
        [Required]
        [MaxLength(100)]
        public SocialChannel SocialMediaTargetChannel { get; set; }

        [Required]
        public bool AutoGeneratePosts { get; set; }

        public int AutoGeneratePostCount { get; set; } = 10;

        public bool RewriteTheArticle { get; set; }

        public int RewriteArticleLengthInWords { get; set; } = 500;

        public bool? UseUndetectable { get; set; } = false;

        [Required]
        public bool AutoPostOnSocialMedia { get; set; }

        public int AutoPostIntervalInMinutes { get; set; } = 5;

        public string CampaignType { get; set; } = "Article";

        public DateTime? LastPostCreatedOn { get; set; }

        public DateTime? LastPostSentOn { get; set; }

        public DateTime? CampaignExpiresOn { get; set; } = null;
        
        /// <summary>
        /// Collection side of Post.Campaign, which the repository's campaign queries do not
        /// Include.
        /// </summary>
        public List<Post> GeneratedPosts { get; set; } = new List<Post>();
    }
}
