/*
 * Entity for a file attached to a campaign: a description and the path of the file, as migration
 * V1.1.11 describes the Attachments table.
 */
using System.ComponentModel.DataAnnotations;

namespace ChocalateTruffleDAL.DAL
{
    public class Attachment
    {
        /// <summary>
        /// A new GUID string for each instance, as Campaign's ID, since Repository.SaveAttachement
        /// never sets it.
        /// </summary>
        [Key]
        [Required]
        [MaxLength(50)]
        public string ID { get; set; } = Guid.NewGuid().ToString();

        [Required]
        public Campaign CampaignReferenced { get; set; }

        [Required]
        [MaxLength(250)]
        public string Description { get; set; } = string.Empty;

        [Required]
        [MaxLength(1000)]
        public string FileShortcut { get; set; } = string.Empty;
    }
}
