/*
 * Posts a tweet through the Twitter API v2 tweets endpoint, signed with OAuth 1.0a from the
 * channel's TwitterKeys. When an image link is given, the image is downloaded and uploaded through
 * the media upload endpoint first and its media id attached. The non-empty keywords follow the
 * text as hashtags. As in FacebookPost, failures are logged and reported as false, never thrown.
 */
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace ChocalateTruffleDAL.Posting
{
    public static class PostOnTwitter
    {
        private const string TweetsUrl = "https://api.twitter.com/2/tweets";
        private const string MediaUploadUrl = "https://upload.twitter.com/1.1/media/upload.json";

        public static async Task<bool> PostTweet(SocialChannel channel, string text, string? imageLink, string[] keywords)
        {
            try
            {
                Logger.Log("Sending on Twitter");
                TwitterKeys keys = new TwitterKeys(channel.APIKeysCommaSeparated);
                using var client = new HttpClient();

                // "best beans" becomes the hashtag #bestbeans.
                var hashtags = (keywords ?? Array.Empty<string>())
                    .Select(k => k.Replace(" ", "").Trim().TrimStart('#'))
                    .Where(k => k.Length > 0)
                    .Select(k => "#" + k);
                var tweet = new Dictionary<string, object> { ["text"] = string.Join(" ", new[] { text }.Concat(hashtags)) };

                if (!string.IsNullOrEmpty(imageLink))
                {
                    var media = new MultipartFormDataContent();
                    media.Add(new ByteArrayContent(await client.GetByteArrayAsync(imageLink)), "media", "image.jpg");
                    var upload = await SendSigned(client, keys, MediaUploadUrl, media);
                    tweet["media"] = new { media_ids = new[] { JsonDocument.Parse(upload).RootElement.GetProperty("media_id_string").GetString() } };
                }

                await SendSigned(client, keys, TweetsUrl, new StringContent(JsonSerializer.Serialize(tweet), Encoding.UTF8, "application/json"));
                return true;
            }
            catch (Exception ex)
            {
                Logger.Log("Error sending post to Twitter: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// POSTs the content with an OAuth 1.0a HMAC-SHA1 Authorization header. Neither a JSON nor
        /// a multipart body takes part in the signature, so only the oauth_ parameters are signed.
        /// </summary>
        private static async Task<string> SendSigned(HttpClient client, TwitterKeys keys, string url, HttpContent content)
        {
            var oauth = new SortedDictionary<string, string>(StringComparer.Ordinal)
            {
                ["oauth_consumer_key"] = keys.TWITTER_API_KEY,
                ["oauth_nonce"] = Guid.NewGuid().ToString("N"),
                ["oauth_signature_method"] = "HMAC-SHA1",
                ["oauth_timestamp"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString(),
                ["oauth_token"] = keys.TWITTER_ACCESS_TOKEN,
                ["oauth_version"] = "1.0"
            };
            string parameters = string.Join("&", oauth.Select(p => $"{Uri.EscapeDataString(p.Key)}={Uri.EscapeDataString(p.Value)}"));
            string baseString = $"POST&{Uri.EscapeDataString(url)}&{Uri.EscapeDataString(parameters)}";
            string signingKey = $"{Uri.EscapeDataString(keys.TWITTER_API_SECRET)}&{Uri.EscapeDataString(keys.TWITTER_ACCESS_TOKEN_SECRET)}";
            using (var hmac = new HMACSHA1(Encoding.ASCII.GetBytes(signingKey)))
            {
                oauth["oauth_signature"] = Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(baseString)));
            }

            var request = new HttpRequestMessage(HttpMethod.Post, url) { Content = content };
            request.Headers.Authorization = new AuthenticationHeaderValue("OAuth",
                string.Join(", ", oauth.Select(p => $"{Uri.EscapeDataString(p.Key)}=\"{Uri.EscapeDataString(p.Value)}\"")));
            var response = await client.SendAsync(request);
            var body = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
            {
                throw new HttpRequestException($"{(int)response.StatusCode} {body}");
            }
            return body;
        }
    }
}
