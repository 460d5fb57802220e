/*
 * Entity for one named setting. Names are not unique, and the repository reads the row with the
 * highest Id.
 */
using System.ComponentModel.DataAnnotations;

namespace ChocalateTruffleDAL
{
    public class Setting
    {
        [Key]
        public int Id { get; set; }
        [Required]
        [MaxLength(100)]
        public string SettingName { get; set; } = string.Empty;
        [Required]
        [MaxLength(250)]
        public string SettingValue { get; set; } = string.Empty;

    }
}
