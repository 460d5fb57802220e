/*
 * Entity for one generated social post, tied to the campaign it came from. Posts are equal when
 * their ids match, and a post prints as its id.
 */
using System.ComponentModel.DataAnnotations;

namespace ChocalateTruffleDAL
{
    public class Post
    {
        public override string ToString()
        {
            return this.id.ToString();
        }

        public override bool Equals(object? obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (obj is Post && (obj as Post).id == this.id)
            {
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return this.id.GetHashCode();
        }
        /// <summary>
        /// Integer key that EF Core generates on insert by convention, so new posts start at 0.
        /// </summary>
        [Key]
        public int id { get; set; }

        [Required]
        [StringLength(100)]
        public string SourceTitle { get; set; } = string.Empty;

        /// <summary>
        /// Empty means the post has no title of its own; see Title.
        /// </summary>
        private string _title = string.Empty;

        [StringLength(100)]
        public string Title
        {
            // Falls back to SourceTitle while _title is empty. A post with SourceTitle "News" and
            // no Title set reads "News"; assigning "Update" returns "Update", and assigning
            // string.Empty restores the fallback. Assigning null returns null, since null is not
            // equal to String.Empty.
            get
            {
                if (_title == String.Empty)
                {
                    return this.SourceTitle;
                }
                else
                {
                    return _title;
                }
            }
            set
            {
                _title = value;
            }
        }

        [Required]
        [StringLength(65535)]
        public string SocialPostContent { get; set; } = string.Empty;

        [StringLength(1000)]
        public string SocialPostImageLink { get; set; } = string.Empty;

        public string PostURL { get; set; } = string.Empty;

        public string Keywords { get; set; } = string.Empty;

        public DateTime CreatedOn { get; set; } = System.DateTime.Now;

        public DateTime? SourceDate { get; set; }

        /// <summary>
        /// Null means the post has not been sent, and the repository's unsent queries filter on
        /// this.
        /// </summary>
        public DateTime? LastPostedOn { get; set; }

        /// <summary>
        /// Required link to the owning campaign. The repository attaches it before saving so that
        /// the campaign row is not inserted again.
        /// </summary>
        [Required]
        public Campaign Campaign { get; set; }
    }
}
