/*
 * Entity for a publishing target, keyed by its name. It holds the platform, the API keys and the
 * stored prompt texts for article, title, image and keyword creation.
 */
using ChocalateTruffleDAL.DAL;
using System.ComponentModel.DataAnnotations;

namespace ChocalateTruffleDAL
{
    public class SocialChannel
    {
        public override string ToString()
        {
            return this.ChannelName;
        }

        /// <summary>
        /// Two channels are equal when ChannelName matches under case-sensitive ordinal comparison,
        /// which is consistent with ChannelName being the key.
        /// </summary>
        public override bool Equals(object? obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (obj is SocialChannel && (obj as SocialChannel).ChannelName.Equals(this.ChannelName))
            {
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return this.ChannelName.GetHashCode();
        }

        /// <summary>
        /// The key value. Campaigns reference the channel through it, and Repository.GetChannel
        /// looks channels up by it.
        /// </summary>
        [Key]
        [Required]
        [MaxLength(100)]
        public string ChannelName { get; set; } = string.Empty;        

        [Required]
        [MaxLength(100)]
        public string Platform { get; set; } = string.Empty;        

        [MaxLength(30000)]
        public string APIKeysCommaSeparated { get; set; } = string.Empty;

        [MaxLength(30000)]
        public string OtherPlatformPostCommand { get; set; } = string.Empty;

        [MaxLength(30000)]
        public string ArticleCreationPrompt { get; set; } = string.Empty;

        [MaxLength(30000)]
        public string TitleCreationPrompt { get; set; } = string.Empty;

        [MaxLength(30000)]
        public string DalleImageCreationPrompt { get; set; } = string.Empty;

        [MaxLength(30000)]
        public string KeywordGenerationPrompt { get; set; } = string.Empty;

        public bool UseXMLRPC { get; set; }

    }
}
