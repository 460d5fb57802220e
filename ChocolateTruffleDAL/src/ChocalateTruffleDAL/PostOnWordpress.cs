/*
 * Publishes an article to a WordPress site for a channel whose stored keys hold the site URL,
 * category, username and password. The post is created through the XML-RPC metaWeblog.newPost
 * call, and the remaining steps use the REST API on the same site: an optional featured image is
 * downloaded, shrunk, uploaded as media and attached; the post's status is set to publish; and
 * backlinks are patched in. The URL and credentials live in instance fields that
 * CreateWordPressPost fills first, so every private helper depends on that call having run.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using ChocalateTruffleDAL;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats.Jpeg;
using SixLabors.ImageSharp.Processing;

namespace ChocalateTruffleDAL
{
    /// <summary>
    /// Plain holder for the fields sent in the metaWeblog struct; Categories becomes an XML-RPC
    /// array and MtKeywords is a single comma-joined string.
    /// </summary>
    public class WordPressPostData
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public string[] Categories { get; set; }
        public string MtKeywords { get; set; }

        public WordPressPostData(string title, string description, string[] categories, string mtKeywords)
        {
            Title = title;
            Description = description;
            Categories = categories;
            MtKeywords = mtKeywords;
        }
    }

    public class PostOnWordpress
    {
        /// <summary>
        /// Defaults only; CreateWordPressPost overwrites all three from the channel's keys before
        /// any request is built, and every helper below reads them.
        /// </summary>
        private string WordPressApiUrl = "http://example.com/xmlrpc.php";
        private string WordPressUsername = "your_username";
        private string WordPressPassword = "your_password";

        public async Task CreateWordPressPost(SocialChannel channel, string title, string article, string mainImageLink, string[] keywords, string[] backlinks)
        {
            Repository repository = new Repository();

            // The channel is reloaded by name, so its platform and comma-separated API keys come
            // from storage rather than from the object that was passed in.
            SocialChannel fetchedChannel = repository.GetChannel(channel.ChannelName);

            if(fetchedChannel != null && fetchedChannel.Platform != null && fetchedChannel.Platform.ToLower() == "wordpress")
            {
                WordpressKeys keysForWordpress = new WordpressKeys(fetchedChannel.APIKeysCommaSeparated);

                string wordpressCategory = keysForWordpress.WORDPRESS_CATEGORY;

                // Appends the endpoint path with exactly one slash, so a site URL with or without
                // a trailing slash ends in "/xmlrpc.php".
                if (!keysForWordpress.WORDPRESS_URL.EndsWith("/"))
                {
                    WordPressApiUrl = keysForWordpress.WORDPRESS_URL + "/" + "xmlrpc.php";
                }
                else
                {
                    WordPressApiUrl = keysForWordpress.WORDPRESS_URL + "xmlrpc.php";
                }


                WordPressUsername = keysForWordpress.WORDPRESS_USERNAME;

                WordPressPassword = keysForWordpress.WORDPRESS_PASSWORD;



                // Missing values stop the post with a log entry and no exception; by this point
                // the URL always has the endpoint path appended.
                if (string.IsNullOrEmpty(wordpressCategory) || string.IsNullOrEmpty(WordPressApiUrl) || string.IsNullOrEmpty(WordPressUsername) || string.IsNullOrEmpty(WordPressPassword))
                {
                    Logger.Log("Post not sent on WordPress as one of the required parameters could not be parsed: URL, category, username, password are required parameters");
                    return;
                }


                // The channel's single category is the only category sent, and keywords are
                // joined, so ["ai","news"] becomes "ai,news".
                WordPressPostData postData = new WordPressPostData(title, article, new string[] { wordpressCategory }, string.Join(",", keywords));

                // Every failure inside this block, including a rethrow from image upload or ID
                // parsing, ends here as a log line, so callers never see WordPress errors and the
                // steps after the failure are skipped.
                try
                {
                    string xmlRpcRequest = BuildXmlRpcRequest(postData);

                    using (HttpClient client = new HttpClient())
                    {
                        var content = new StringContent(xmlRpcRequest, Encoding.UTF8, "text/xml");
                        var response = await client.PostAsync(WordPressApiUrl, content);
                        var responseContent = await response.Content.ReadAsStringAsync();
                        Logger.Log("Response Content: " + responseContent);

                        // The new post's ID, as text, keys every REST call that follows.
                        string postId = GetPostIdFromXmlRpcResponse(responseContent);

                        // The image is uploaded before publishing. If the upload throws, the catch
                        // below skips publishing and the post stays as created; a failure inside
                        // SetFeaturedImage only logs, and publishing still goes ahead.
                        if (!string.IsNullOrEmpty(mainImageLink))
                        {
                            int mediaId = await ResizeAndUploadImage(mainImageLink);

                            await SetFeaturedImage(postId, mediaId);
                        }

                        await SetPostStatusToPublish(postId);

                        // Each backlink is patched in with its own request; an empty array, as the
                        // senders in this program pass, adds none.
                        foreach (string link in backlinks)
                        {
                            await AddPageLink(postId, link);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Log("An error occurred while posting to WordPress: " + ex.Message);
                }
            }


        }

        /// <summary>
        /// Builds the XML-RPC body by hand: blog ID 0, username, password, the post struct (title,
        /// description, categories array, mt_keywords) and a final true, which is metaWeblog's
        /// publish flag.
        /// </summary>
        private string BuildXmlRpcRequest(WordPressPostData post)
        {
            XDocument xmlRpcRequest = new XDocument(
                new XElement("methodCall",
                    new XElement("methodName", "metaWeblog.newPost"),
                    new XElement("params",
                        new XElement("param", new XElement("value", new XElement("int", 0))),
                        new XElement("param", new XElement("value", new XElement("string", WordPressUsername))),
                        new XElement("param", new XElement("value", new XElement("string", WordPressPassword))),
                        new XElement("param", new XElement("value", new XElement("struct",
                            new XElement("member",
                                new XElement("name", "title"),
                                new XElement("value", new XElement("string", post.Title))
                            ),
                            new XElement("member",
                                new XElement("name", "description"),
                                new XElement("value", new XElement("string", post.Description))
                            ),
                            new XElement("member",
                                new XElement("name", "categories"),
                                new XElement("value", new XElement("array",
                                    new XElement("data",
                                        post.Categories.Select(category =>
                                            new XElement("value",
                                                new XElement("string", category)
                                            )
                                        )
                                    )
                                ))
                            ),
                            new XElement("member",
                                new XElement("name", "mt_keywords"),
                                new XElement("value", new XElement("string", post.MtKeywords))
                            )
                        ))),
                        new XElement("param", new XElement("value", new XElement("boolean", true)))
                    )
                )
            );

            return xmlRpcRequest.ToString();
        }

        /// <summary>
        /// Takes the first string element under the response's params as the post ID, which matches
        /// a successful metaWeblog.newPost reply carrying a single string value. A fault reply, a
        /// response with no such element, or XML that cannot be parsed, is logged and rethrown.
        /// </summary>
        private string GetPostIdFromXmlRpcResponse(string responseXml)
        {
            try
            {
                // Parse the XML response
                XDocument responseDocument = XDocument.Parse(responseXml);

                // Extract the post ID from the response XML
                XElement? postIdElement = responseDocument.Descendants("params").Descendants("string").FirstOrDefault();

                if (postIdElement != null)
                {
                    // Return the post ID value
                    return postIdElement.Value;
                }

                throw new Exception("Failed to extract wordpress post ID from the XML-RPC response.");
            }
            catch (Exception ex)
            {
                // Handle any parsing errors
                Logger.Log("Error parsing XML-RPC response: " + ex.Message);
                throw;
            }


        }

        /// <summary>
        /// Downloads the image, shrinks it to fit a 1024 by 1024 box while keeping its aspect
        /// ratio, re-encodes it as JPEG and uploads it, returning the WordPress media ID. For
        /// example, a 2048 by 1536 image becomes 1024 by 768. Errors are logged and rethrown to
        /// CreateWordPressPost.
        /// </summary>
        private async Task<int> ResizeAndUploadImage(string imageUrl)
        {
            try
            {
                using (var httpClient = new HttpClient())
                {
                    // Download the image
                    var imageBytes = await httpClient.GetByteArrayAsync(imageUrl);

                    // Load the image
                    using (var sourceStream = new MemoryStream(imageBytes))
                    using (var image = Image.Load(sourceStream))
                    {
                        // Resize the image
                        image.Mutate(x => x.Resize(new ResizeOptions
                        {
                            Size = new SixLabors.ImageSharp.Size(width:1024,height:1024),
                            Mode = ResizeMode.Max
                        }));

                        // Save the resized image
                        using (var targetStream = new MemoryStream())
                        {
                            image.Save(targetStream, new JpegEncoder()); // Specify the desired output format
                            byte[] resizedImageBytes = targetStream.ToArray();


                            // Upload the image
                            int mediaId =  await CreateMediaItem(resizedImageBytes);

                            return mediaId;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.Log("An error occurred during image upload: " + ex.Message);
                throw;
            }
        }







        /// <summary>
        /// Posts the raw JPEG bytes to the REST media endpoint, found by replacing "xmlrpc.php"
        /// with "wp-json/wp/v2/media" in the stored URL, using Basic auth built from the stored
        /// username and password; a non-success status throws.
        /// </summary>
        private async Task<int> CreateMediaItem(byte[] imageBytes)
        {
            using (var httpClient = new HttpClient())
            {
                var imageContent = new ByteArrayContent(imageBytes);
                imageContent.Headers.ContentType = MediaTypeHeaderValue.Parse("image/jpeg");
                imageContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment") { FileName = $"{DateTime.UtcNow.Ticks}.jpg" };
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic",
                    Convert.ToBase64String(Encoding.ASCII.GetBytes($"{WordPressUsername}:{WordPressPassword}")));

                var response = await httpClient.PostAsync(WordPressApiUrl.Replace("xmlrpc.php", "wp-json/wp/v2/media") ?? "", imageContent);

                response.EnsureSuccessStatusCode();

                var jsonResponse = await response.Content.ReadAsStringAsync();
                // Only Id is used from the reply; it becomes the featured_media value.
                var responseObject = System.Text.Json.JsonSerializer.Deserialize<WordPressMediaResponse>(jsonResponse);
                int mediaId = responseObject.Id;

                return mediaId;
            }
        }

        /// <summary>
        /// Patches the post's featured_media field. Unlike the other REST helpers, it logs failures
        /// instead of throwing, so a missing featured image never blocks publishing.
        /// </summary>
        private async Task SetFeaturedImage(string postId, int imageId)
        {
            try
            {
                using (var httpClient = new HttpClient())
                {
                    httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic",
                        Convert.ToBase64String(Encoding.ASCII.GetBytes($"{WordPressUsername}:{WordPressPassword}")));

                    var jsonPayload = $"{{\"featured_media\":{imageId}}}";
                    var content = new StringContent(jsonPayload, Encoding.UTF8, "application/json");

                    var response = await httpClient.PatchAsync(WordPressApiUrl.Replace("xmlrpc.php", "wp-json/wp/v2/posts/" + postId) ?? "", content);
                    response.EnsureSuccessStatusCode();
                }
            }
            catch (Exception ex)
            {
                Logger.Log("Error setting featured image " + ex.Message);
            }
        }

        /// <summary>
        /// Sends status publish to the post's REST route, wp-json/wp/v2/posts/{postId}; a
        /// non-success status throws, and CreateWordPressPost's catch logs it and skips the
        /// backlinks.
        /// </summary>
        private async Task SetPostStatusToPublish(string postId)
        {
            using (var httpClient = new HttpClient())
            {
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic",
                    Convert.ToBase64String(Encoding.ASCII.GetBytes($"{WordPressUsername}:{WordPressPassword}")));

                var content = new StringContent("{\"status\":\"publish\"}", Encoding.UTF8, "application/json");

                var response = await httpClient.PostAsync(WordPressApiUrl.Replace("xmlrpc.php", "wp-json/wp/v2/posts/" + postId) ?? "", content);
                response.EnsureSuccessStatusCode();
            }
        }

        /// <summary>
        /// Patches the post with a _links object holding a single wp:page_links href;
        /// CreateWordPressPost calls it once per backlink.
        /// </summary>
        private async Task AddPageLink(string postId, string linkUrl)
        {
            using (var httpClient = new HttpClient())
            {
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic",
                    Convert.ToBase64String(Encoding.ASCII.GetBytes($"{WordPressUsername}:{WordPressPassword}")));

                var jsonPayload = "{\"_links\":{\"wp:page_links\":[{\"href\":\"" + linkUrl + "\"}]}}";
                var content = new StringContent(jsonPayload, Encoding.UTF8, "application/json");

                var response = await httpClient.PatchAsync(WordPressApiUrl.Replace("xmlrpc.php", "wp-json/wp/v2/posts/" + postId) ?? "", content);
                response.EnsureSuccessStatusCode();
            }
        }
    }

    /// <summary>
    /// Shape of the media endpoint's JSON reply; only Id is read.
    /// </summary>
    public class WordPressMediaResponse
    {
        [System.Text.Json.Serialization.JsonPropertyName("id")]
        public int Id { get; set; }
        public string Link { get; set; }
        public string Guid { get; set; }
    }
}
