/*
 * The keys of each platform, read from SocialChannel.APIKeysCommaSeparated through
 * KeyValueParser under the names of SocialChannelView's templates. A key that is missing reads as
 * an empty string (false or 0 for the typed SMTP keys).
 */
namespace ChocalateTruffleDAL
{
    public abstract class ChannelKeys
    {
        /// <summary>
        /// Holds the parsed pairs for the derived constructors, which call Get once per property
        /// and keep the results in get-only properties, so a changed key string needs a new object.
        /// </summary>
        private readonly List<KeyValuePair<string, string>> pairs;

        protected ChannelKeys(string apiKeysCommaSeparated)
        {
            // A null column value is parsed as an empty string instead of being passed on as null.
            pairs = KeyValueParser.Parse(apiKeysCommaSeparated ?? string.Empty);
        }

        /// <summary>
        /// Names match without regard to letter case, and a name given twice reads its last value.
        /// </summary>
        protected string Get(string name)
        {
            // With no matching name, LastOrDefault returns a default pair whose Value is null, and
            // the fallback turns that into an empty string.
            return pairs.LastOrDefault(x => x.Key.Equals(name, StringComparison.OrdinalIgnoreCase)).Value ?? string.Empty;
        }
    }

    public class FacebookKeys : ChannelKeys
    {
        public FacebookKeys(string apiKeysCommaSeparated) : base(apiKeysCommaSeparated)
        {
            // Each key name comes from nameof, so renaming a property also changes the stored key
            // it reads.
            PAGE_GROUP_ID = Get(nameof(PAGE_GROUP_ID));
            FACEBOOK_PAGE_ACCESSTOKEN = Get(nameof(FACEBOOK_PAGE_ACCESSTOKEN));
        }

        public string PAGE_GROUP_ID { get; }
        public string FACEBOOK_PAGE_ACCESSTOKEN { get; }
    }

    public class WordpressKeys : ChannelKeys
    {
        public WordpressKeys(string apiKeysCommaSeparated) : base(apiKeysCommaSeparated)
        {
            WORDPRESS_URL = Get(nameof(WORDPRESS_URL));
            WORDPRESS_CATEGORY = Get(nameof(WORDPRESS_CATEGORY));
            WORDPRESS_USERNAME = Get(nameof(WORDPRESS_USERNAME));
            WORDPRESS_PASSWORD = Get(nameof(WORDPRESS_PASSWORD));
        }

        public string WORDPRESS_URL { get; }
        public string WORDPRESS_CATEGORY { get; }
        public string WORDPRESS_USERNAME { get; }
        public string WORDPRESS_PASSWORD { get; }
    }

    public class WordpressEmailKeys : ChannelKeys
    {
        public WordpressEmailKeys(string apiKeysCommaSeparated) : base(apiKeysCommaSeparated)
        {
            WORDPRESS_CATEGORY = Get(nameof(WORDPRESS_CATEGORY));
            SEND_TO_EMAIL = Get(nameof(SEND_TO_EMAIL));
            SMTP_HOST = Get(nameof(SMTP_HOST));
            SMTP_USERNAME = Get(nameof(SMTP_USERNAME));
            SMTP_PASSWORD = Get(nameof(SMTP_PASSWORD));
            // bool.TryParse accepts "true" or "True", so "True" gives true, while "yes", "1" or a
            // missing key gives false.
            SMTP_USESSL = bool.TryParse(Get(nameof(SMTP_USESSL)), out var useSsl) && useSsl;
            // Example: "587" gives port 587, while "abc" or a missing key gives 0, which callers
            // get without any error.
            SMTP_PORT = int.TryParse(Get(nameof(SMTP_PORT)), out var port) ? port : 0;
        }

        public string WORDPRESS_CATEGORY { get; }
        public string SEND_TO_EMAIL { get; }
        public string SMTP_HOST { get; }
        public string SMTP_USERNAME { get; }
        public string SMTP_PASSWORD { get; }
        public bool SMTP_USESSL { get; }
        public int SMTP_PORT { get; }
    }

    public class TwitterKeys : ChannelKeys
    {
        public TwitterKeys(string apiKeysCommaSeparated) : base(apiKeysCommaSeparated)
        {
            // Each key is read separately, so a missing secret leaves only that property empty
            // while the others still fill in.
            TWITTER_API_KEY = Get(nameof(TWITTER_API_KEY));
            TWITTER_API_SECRET = Get(nameof(TWITTER_API_SECRET));
            TWITTER_ACCESS_TOKEN = Get(nameof(TWITTER_ACCESS_TOKEN));
            TWITTER_ACCESS_TOKEN_SECRET = Get(nameof(TWITTER_ACCESS_TOKEN_SECRET));
        }

        public string TWITTER_API_KEY { get; }
        public string TWITTER_API_SECRET { get; }
        public string TWITTER_ACCESS_TOKEN { get; }
        public string TWITTER_ACCESS_TOKEN_SECRET { get; }
    }
}
