/*
 * Finds a stock image for a title through the Pixabay search API and returns its large-image URL.
 * The constructor loads the API key from the repository settings. SearchImageLink builds the
 * query, sends one GET request and maps the JSON into PixabaySearchResponse and PixabayImage,
 * whose properties mirror the response fields. Every failure path ends in an empty string, never
 * null.
 */
using ChocalateTruffleDAL;
using System;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

public class PixabayImageSearch
{
    private const string BaseURL = "https://pixabay.com/api/";
    private string APIKey = "YOUR_PIXABAY_API_KEY";

    public PixabayImageSearch()
    {
        var dbRepo = new Repository();
        APIKey = dbRepo.GetSettingValue(APIKeysEnum.PixbayAPIKey.ToString());
    }
    public async Task<string> SearchImageLink(string title)
    {
        Logger.Log(title);
        // The title is percent-encoded so spaces and symbols survive in the query string; for
        // example, "red car" is sent as q=red%20car.
        string searchUrl = $"{BaseURL}?key={APIKey}&q={Uri.EscapeDataString(title)}";
        // The key is masked before the URL is written to the log.
        Logger.Log(searchUrl.Replace($"key={APIKey}", "key=***"));
        using(var client = new HttpClient())
        {
            var response = await client.GetAsync(searchUrl);
            if (response.IsSuccessStatusCode)
            {
                var responseContent = await response.Content.ReadAsStringAsync();
                Logger.Log(responseContent);
                // Case-insensitive matching lets lowercase JSON names such as "hits" and
                // "largeImageURL" bind to these PascalCase properties.
                var options = new JsonSerializerOptions
                {
                    PropertyNameCaseInsensitive = true
                };
                var searchResponse = JsonSerializer.Deserialize<PixabaySearchResponse>(responseContent, options);
                // Only the first hit is used. A null body, a missing hits array or zero hits all
                // fall through to the empty-string return.
                if(searchResponse != null && searchResponse.Hits != null && searchResponse.Hits.Length > 0)
                {
                    return searchResponse.Hits[0].LargeImageURL;
                }
            }
            else
            {
                // A non-success status is logged, not thrown, and the method then returns an empty
                // string.
                Logger.Log($"Error: {response.StatusCode}");
            }
        }
        return string.Empty;
    }
}

public class PixabaySearchResponse
{
    public int Total { get; set; }
    public int TotalHits { get; set; }
    /// <summary>
    /// Stays null when the response has no hits array, which is why the caller checks for null
    /// before indexing it.
    /// </summary>
    public PixabayImage[] Hits { get; set; }
}

public class PixabayImage
{
    public int Id { get; set; }
    public string PageURL { get; set; } = string.Empty;
    public string Type { get; set; } = string.Empty;
    public string Tags { get; set; } = string.Empty;
    public string PreviewURL { get; set; } = string.Empty;
    public int PreviewWidth { get; set; }
    public int PreviewHeight { get; set; }
    public string WebformatURL { get; set; } = string.Empty;
    public int WebformatWidth { get; set; }
    public int WebformatHeight { get; set; }
    public string LargeImageURL { get; set; } = string.Empty;
    public string FullHDURL { get; set; } = string.Empty;
    public string ImageURL { get; set; } = string.Empty;
    public int ImageWidth { get; set; }
    public int ImageHeight { get; set; }
    public int ImageSize { get; set; }
    public int Views { get; set; }
    public int Downloads { get; set; }
    public int Likes { get; set; }
    public int Comments { get; set; }
    public int User_id { get; set; }
    public string User { get; set; } = string.Empty;
    public string UserImageURL { get; set; } = string.Empty;
}
