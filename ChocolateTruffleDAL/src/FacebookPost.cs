/*
 * Publishes a post to a page or group feed through the Graph API, optionally with images.
 * PostArticleOnFacebook reads the target ID and access token from the channel's key string and
 * builds form parameters according to the article type. It uploads images through UploadImages,
 * which downloads each link with DownloadImage and posts the bytes with UploadImage, then posts to
 * the feed. GetMediaIdFromResponse reads media IDs from the "id" field of each upload reply. Every
 * failure is logged and reported as false, and nothing is thrown to the caller.
 */
using ChocalateTruffleDAL;
using System.Net.Http.Headers;
using System.Text.Json;
using static ChocalateTruffleDAL.Logger;

public class FacebookPost
{
    /// <summary>
    /// The {0} placeholder is filled with the page or group ID to form the feed endpoint.
    /// </summary>
    private const string ApiUrl = @"https://graph.facebook.com/v17.0/{0}/feed?";

    public async static Task<bool> PostArticleOnFacebook(SocialChannel channel, string title, string article, string[] imageLinks, string[] keywords, ArticleType articleType)
    {
        try
        {
            Logger.Log("Sending on Facebook");
            var pageOrGroupId = string.Empty;
            var accessToken = string.Empty;
            // FacebookKeys parses the channel's comma-separated key string; only the page or group
            // ID and the token are used here.
            FacebookKeys apiKeys = new FacebookKeys(channel.APIKeysCommaSeparated);
            pageOrGroupId = apiKeys.PAGE_GROUP_ID;
            accessToken = apiKeys.FACEBOOK_PAGE_ACCESSTOKEN;

            using var client = new HttpClient();
            var apiUrl = string.Format(ApiUrl, pageOrGroupId);

            // Prepare the parameters
            var parameters = new Dictionary<string, string>
            {
                {"access_token", accessToken}
            };

            // A post with no image comes with one empty link, which is left out like any blank one.
            imageLinks = imageLinks.Where(link => !string.IsNullOrWhiteSpace(link)).ToArray();
            List<string> imageIds = null;
            //construct the parameters based on articletype
            if (!string.IsNullOrEmpty(article))
            {
                switch (articleType)
                {
                    // For a headline post, the article text is sent as the link to share.
                    case ArticleType.HeadlineWithLink:
                        parameters.Add("link", article);
                        break;
                    case ArticleType.Text:
                        // The Text case uploads the images and references the first returned ID in
                        // the message; if no upload succeeds, the message has no image line.
                        imageIds = await UploadImages(client, imageLinks, pageOrGroupId, accessToken);
                        parameters.Add("message", $"{title}\r\n{article}" + (imageIds.Count > 0 ? $"\r\n[Image](https://graph.facebook.com/v17.0/{pageOrGroupId}/photos/{imageIds[0]})" : ""));
                        break;
                }
            }
            else if (!string.IsNullOrEmpty(title))
            {
                // With no article, the title alone becomes the message; with neither, only the
                // token and any image IDs are sent.
                parameters.Add("message",title);
            }
            // Uploaded image IDs are sent as a JSON array in attached_media, for example
            // ["123","456"]; images the Text case uploaded are not uploaded again.
            if (imageLinks.Length > 0)
            {
                imageIds ??= await UploadImages(client, imageLinks, pageOrGroupId, accessToken);

                parameters.Add("attached_media", JsonSerializer.Serialize(imageIds));
            }

            // Prepare the request content
            var content = new FormUrlEncodedContent(parameters);
            // The logged parameter line leaves out the access token.
            Logger.Log(string.Join("&", parameters.Where(p => p.Key != "access_token").Select(p => $"{p.Key}={p.Value}")));
            // Send the request to the Facebook API
            var response = await client.PostAsync(apiUrl, content);

            // On failure the response body is logged for diagnosis and false is returned.
            if (!response.IsSuccessStatusCode)
            {
                var errorMessage = await response.Content.ReadAsStringAsync();
                Logger.Log("Error sending post to Facebook: " + errorMessage);
                return false;
            }
            else
            {
                return true;
            }
        }
        catch (Exception ex)
        {
            Logger.Log("Error: " + ex.Message);
            return false;
        }
    }

    private async static Task<List<string>> UploadImages(HttpClient client, string[] imageLinks, string pageOrGroupId, string accessToken)
    {
        // Images are handled one at a time, in order. Uploads that fail are left out, so the
        // returned list can be shorter than imageLinks.
        var mediaIds = new List<string>();
        foreach (var imageLink in imageLinks)
        {
            // Download the image from the provided link as byte array
            byte[] imageBytes = await DownloadImage(imageLink);
            // Upload the image to Facebook
            var mediaId = await UploadImage(client, imageBytes, pageOrGroupId, accessToken);

            if (!string.IsNullOrEmpty(mediaId))
            {
                mediaIds.Add(mediaId);
            }
        }

        return mediaIds;
    }
    private async static Task<byte[]> DownloadImage(string imageLink)
    {
        using (var client = new HttpClient())
        {
            // A download failure throws out of this method and reaches PostArticleOnFacebook's
            // catch block.
            return await client.GetByteArrayAsync(imageLink);
        }
    }

    private async static Task<string> UploadImage(HttpClient client, byte[] imageData, string pageOrGroupId, string accessToken)
    {
        var content = new MultipartFormDataContent();
        var imageContent = new ByteArrayContent(imageData);
        // The bytes go in the multipart field "source" and are labelled image/jpeg whatever format
        // was downloaded.
        imageContent.Headers.ContentType = new MediaTypeHeaderValue("image/jpeg");
        content.Add(imageContent, "source", "image.jpg");
        // This call sends the token in the query string, while the feed post sends it in the form
        // body.
        var response = await client.PostAsync($"https://graph.facebook.com/v17.0/{pageOrGroupId}/photos?access_token={accessToken}", content);
        var rawResponse = await response.Content.ReadAsStringAsync();
        if (!response.IsSuccessStatusCode)
        {
            Logger.Log("Error uploading image to Facebook: " + rawResponse);
            return null;
        }

        var mediaId = GetMediaIdFromResponse(rawResponse);
        Logger.Log("Media ID :" + mediaId);

        return mediaId;
    }

    private static string GetMediaIdFromResponse(string responseContent)
    {
        try
        {
            using JsonDocument doc = JsonDocument.Parse(responseContent);
            JsonElement root = doc.RootElement;
            // Returns null when the reply is not valid JSON or has no "id" property.
            if (root.TryGetProperty("id", out JsonElement id))
            {
                return id.GetString();
            }
        }
        catch (JsonException ex)
        {
            Logger.Log("Error parsing media ID from response: " + ex.Message);
        }

        return null;
    }
}
