/*
 * Publishes an article to a WordPress site through its REST API, with a category, tags and an
 * optional featured image. CreateWordPressPost re-reads the channel from the repository and
 * continues only when its platform is "wordpress". It takes the URL, credentials and category name
 * from the channel's key string. It then resolves the category, uploads an image resized by
 * GetAndResizeImage, finds or creates each tag, and creates the post as published.
 */
using ChocalateTruffleDAL;
using Microsoft.EntityFrameworkCore;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Processing;
using System.Net.Http;
using System.Text.Json;
using WordPressPCL;
using WordPressPCL.Models;

namespace ChocolateTruffleDAL
{
    /*
   Note : if we are getting error message something like : "uri must be absolute ,parameter name baseaddress",
   will be remedied by post url end with /
   */
    public class WordPressPostData
    {
        public string title { get; set; }
        public string description { get; set; }
        public string[] categories { get; set; }
        public string mt_keywords { get; set; }

        public WordPressPostData(string title, string description, string[] categories, string mt_keywords)
        {
            this.title = title;
            this.description = description;
            this.categories = categories;
            this.mt_keywords = mt_keywords;
        }
    }

    public class PostOnWordpressPCL
    {
        /// <summary>
        /// These defaults are overwritten from the channel's keys before any client is built.
        /// </summary>
        private string WordPressApiUrl = "https://example.com";
        private string WordPressUsername = "your_username";
        private string WordPressPassword = "your_password";

        public async Task CreateWordPressPost(SocialChannel channel, string title, string article, string mainImageLink, string[] keywords, string[] backlinks)
        {
            var db = new Repository();
            var storedChannel = db.GetChannel(channel.ChannelName);
            // A missing channel, a channel with no platform, or any other platform returns
            // silently; the platform check ignores case.
            if (storedChannel != null && storedChannel.Platform != null && storedChannel.Platform.ToLower() == "wordpress")
            {
                WordpressKeys apiKeys = new WordpressKeys(storedChannel.APIKeysCommaSeparated);
                var category = apiKeys.WORDPRESS_CATEGORY;
                // The base is normalised to end in a single slash before "wp-json/", so a base of
                // "blog" or "blog/" both become "blog/wp-json/".
                if(!string.IsNullOrEmpty(apiKeys.WORDPRESS_URL) && apiKeys.WORDPRESS_URL.EndsWith("/"))
                {
                    WordPressApiUrl = apiKeys.WORDPRESS_URL+ "wp-json/";
                }
                else
                {
                    WordPressApiUrl = apiKeys.WORDPRESS_URL + "/wp-json/";
                }
                WordPressUsername = apiKeys.WORDPRESS_USERNAME;
                WordPressPassword = apiKeys.WORDPRESS_PASSWORD;
                // A missing category or credential stops here with a log line, and no request is
                // made.
                if (string.IsNullOrEmpty(category) || string.IsNullOrEmpty(WordPressApiUrl)
                    || string.IsNullOrEmpty(WordPressUsername) || string.IsNullOrEmpty(WordPressPassword))
                {
                    Logger.Log("Post not sent on WordPress as one of the required parameters could not be parsed: URL, category, username, password are required parameters");
                    return;
                }
                try
                {
                    // From here on, any failure, including an unknown category, is logged and
                    // swallowed, so the caller gets no error.
                    var client = new WordPressClient(WordPressApiUrl);
                    client.Auth.UseBasicAuth(WordPressUsername, WordPressPassword);

                    // Get the category with the specified name
                    var cats = await client.Categories.GetAllAsync();
                    // Category names are matched ignoring case, and the first match wins.
                    var catSelected = cats.FirstOrDefault(
                        x => x.Name.Equals(category, StringComparison.OrdinalIgnoreCase));

                    if (catSelected == null)
                    {
                        throw new Exception("Specified category for the WordPress post was not found");
                    }

                    int? mediaid = null;
                    // Upload the image to WordPress
                    if (!string.IsNullOrEmpty(mainImageLink))
                    {
                        // The image is re-encoded as JPEG into memory and the stream is rewound to
                        // position 0 so the upload reads it from the start. The file name is the
                        // current UTC tick count, which keeps successive uploads distinct.
                        using (MemoryStream imageStream = new MemoryStream())
                        {
                            using Image resizedImage = await GetAndResizeImage(mainImageLink);
                            if (resizedImage != null)
                            {
                                resizedImage.SaveAsJpeg(imageStream);
                                imageStream.Position = 0;
                                MediaItem mediaItem = await client.Media.CreateAsync(imageStream, $"{DateTime.UtcNow.Ticks}.jpg");
                                if (mediaItem != null)
                                {
                                    mediaid = mediaItem.Id;
                                }
                            }
                        }

                    }

                    // Create the post
                    var post = new WordPressPCL.Models.Post
                    {
                        Title = new WordPressPCL.Models.Title(title),
                        Content = new WordPressPCL.Models.Content(article),
                        Categories = new List<int> { catSelected.Id },
                        Status = WordPressPCL.Models.Status.Publish
                    };

                    // Handle tags (create if not existing)
                    if (keywords != null && keywords.Length > 0)
                    {
                        var tagIds = new List<int>();
                        foreach (var tag in keywords.Where(k => !string.IsNullOrWhiteSpace(k)))
                        {
                            // Blank keywords are skipped, as WordPress refuses an empty tag
                            // name. The full tag list is fetched again for each keyword. Names are
                            // compared after lowercasing and trimming, so "Food " matches an
                            // existing tag named "food".
                            var existingTag = (await client.Tags.GetAllAsync()).Where(x => x.Name.ToLower().Trim() == tag.ToLower().Trim()).FirstOrDefault();
                            if (existingTag != null)
                            {
                                tagIds.Add(existingTag.Id);
                            }
                            else
                            {
                                // Tag doesn't exist, create a new one
                                var newTag = new WordPressPCL.Models.Tag { Name = tag };
                                // A new tag is created with the keyword exactly as given, without
                                // trimming.
                                var createdTag = await client.Tags.CreateAsync(newTag);
                                tagIds.Add(createdTag.Id);
                            }
                        }
                        post.Tags = tagIds;
                    }

                    // Set the featured image (if uploaded)
                    if (mediaid != null)
                    {
                        // The featured image is set only when an upload returned a media item.
                        post.FeaturedMedia = mediaid;
                    }

                    // Publish the post
                    await client.Posts.CreateAsync(post);
                }
                catch (Exception ex)
                {
                    Logger.Log("An error occurred during posting on wordpress: " + ex.Message);
                }

            }
        }

        private async Task<Image> GetAndResizeImage(string imageUrl)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                using (MemoryStream stream = new MemoryStream(await httpClient.GetByteArrayAsync(imageUrl)))
                {
                    // Resizing in Max mode keeps the aspect ratio and fits the image inside
                    // 512x512, so 2000x1000 becomes 512x256. The caller owns the returned image
                    // and disposes of it.
                    var image = Image.Load(stream);
                    image.Mutate(x => x.Resize(new ResizeOptions
                    {
                        Size = new Size(512, 512),
                        Mode = ResizeMode.Max
                    }));

                    return image;
                }
            }
        }
    }
}
