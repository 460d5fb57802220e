/*
 * Stub: replaces the WordPressPCL package, which is not served here. It holds only what
 * PostOnWordpressPCL calls and makes the real WordPress REST calls (wp/v2/categories, tags, media
 * and posts under the given wp-json/ address) with Basic authentication.
 */
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using WordPressPCL.Models;

namespace WordPressPCL
{
    public class WordPressClient
    {
        private readonly HttpClient http;

        public WordPressClient(string url)
        {
            http = new HttpClient { BaseAddress = new Uri(url) };
            Auth = new AuthClient(http);
            Categories = new TermsClient<Category>(http, "wp/v2/categories");
            Tags = new TermsClient<Tag>(http, "wp/v2/tags");
            Media = new MediaClient(http);
            Posts = new PostsClient(http);
        }

        public AuthClient Auth { get; }
        public TermsClient<Category> Categories { get; }
        public TermsClient<Tag> Tags { get; }
        public MediaClient Media { get; }
        public PostsClient Posts { get; }

        internal static async Task<JsonNode> SendAsync(HttpClient http, HttpMethod method, string path, HttpContent? content = null)
        {
            using var response = await http.SendAsync(new HttpRequestMessage(method, path) { Content = content });
            var body = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
            {
                // A failed status raises HttpRequestException with the code and body, whereas
                // WordPressPCL raises its own WPException.
                throw new HttpRequestException($"WordPress answered {(int)response.StatusCode} for {path}: {body}");
            }
            return JsonNode.Parse(body)!;
        }

        internal static StringContent Json(object body) =>
            new StringContent(JsonSerializer.Serialize(body), Encoding.UTF8, "application/json");
    }

    public class AuthClient
    {
        private readonly HttpClient http;

        internal AuthClient(HttpClient http)
        {
            this.http = http;
        }

        public void UseBasicAuth(string username, string password)
        {
            http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic",
                Convert.ToBase64String(Encoding.UTF8.GetBytes($"{username}:{password}")));
        }
    }

    public class TermsClient<T> where T : Term, new()
    {
        private readonly HttpClient http;
        private readonly string path;

        internal TermsClient(HttpClient http, string path)
        {
            this.http = http;
            this.path = path;
        }

        /// <summary>
        /// Reads every page of 100 terms until a shorter page comes back.
        /// </summary>
        public async Task<IEnumerable<T>> GetAllAsync()
        {
            var all = new List<T>();
            for (int page = 1; ; page++)
            {
                var items = (await WordPressClient.SendAsync(http, HttpMethod.Get, $"{path}?per_page=100&page={page}")).AsArray();
                all.AddRange(items.Select(Term.From<T>));
                if (items.Count < 100)
                {
                    return all;
                }
            }
        }

        /// <summary>
        /// Only the name is sent, whereas the package posts the whole term, such as its slug and
        /// description.
        /// </summary>
        public async Task<T> CreateAsync(T term) =>
            Term.From<T>(await WordPressClient.SendAsync(http, HttpMethod.Post, path, WordPressClient.Json(new { name = term.Name })));
    }

    public class MediaClient
    {
        private readonly HttpClient http;

        internal MediaClient(HttpClient http)
        {
            this.http = http;
        }

        public async Task<MediaItem> CreateAsync(Stream stream, string filename)
        {
            var content = new StreamContent(stream);
            // The type is image/png for a .png name and image/jpeg for any other, whereas the
            // package picks the MIME type from a wider range of extensions; only the new Id is
            // read back.
            content.Headers.ContentType = new MediaTypeHeaderValue(filename.EndsWith(".png", StringComparison.OrdinalIgnoreCase) ? "image/png" : "image/jpeg");
            content.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment") { FileName = filename };
            var reply = await WordPressClient.SendAsync(http, HttpMethod.Post, "wp/v2/media", content);
            return new MediaItem { Id = (int)reply["id"]! };
        }
    }

    public class PostsClient
    {
        private readonly HttpClient http;

        internal PostsClient(HttpClient http)
        {
            this.http = http;
        }

        public async Task<Post> CreateAsync(Post post)
        {
            var body = new Dictionary<string, object?>
            {
                ["title"] = post.Title?.Raw,
                ["content"] = post.Content?.Raw,
                ["status"] = post.Status.ToString().ToLowerInvariant(),
                ["categories"] = post.Categories,
                ["tags"] = post.Tags,
            };
            if (post.FeaturedMedia != null)
            {
                body["featured_media"] = post.FeaturedMedia;
            }
            // Only these fields are sent, and the same Post object comes back with just Id set,
            // whereas the package sends the whole post and returns the post the server answered
            // with.
            var reply = await WordPressClient.SendAsync(http, HttpMethod.Post, "wp/v2/posts", WordPressClient.Json(body));
            post.Id = (int)reply["id"]!;
            return post;
        }
    }
}

namespace WordPressPCL.Models
{
    public enum Status
    {
        Publish,
        Future,
        Draft,
        Pending,
        Private,
    }

    public class Title
    {
        public Title(string raw)
        {
            Raw = raw;
        }

        public string Raw { get; set; }
    }

    public class Content
    {
        public Content(string raw)
        {
            Raw = raw;
        }

        public string Raw { get; set; }
    }

    public class Post
    {
        public int Id { get; set; }
        public Title? Title { get; set; }
        public Content? Content { get; set; }
        public Status Status { get; set; }
        public List<int> Categories { get; set; } = new();
        public List<int> Tags { get; set; } = new();
        public int? FeaturedMedia { get; set; }
    }

    public class MediaItem
    {
        public int Id { get; set; }
    }

    public abstract class Term
    {
        public int Id { get; set; }
        public string Name { get; set; } = string.Empty;

        internal static T From<T>(JsonNode? node) where T : Term, new() =>
            new T { Id = (int)node!["id"]!, Name = (string?)node["name"] ?? string.Empty };
    }

    public class Tag : Term
    {
    }

    public class Category : Term
    {
    }
}
