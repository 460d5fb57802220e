/*
 * Looks up an image URL for an article title through the Custom Search API. The constructor
 * replaces the field values with the key and engine ID stored in the repository settings, and
 * SearchImageLink relies on those stored values. The query asks for image results only and returns
 * the first hit's link, or null when the search finds nothing.
 */
using ChocalateTruffleDAL;
using Google.Apis.Customsearch.v1;
using Google.Apis.Customsearch.v1.Data;
using Google.Apis.Services;
using System;
using System.Linq;
using System.Threading.Tasks;

class ImageSearch
{
    private string ApiKey = "YOUR_GOOGLE_API_KEY";

    private string SearchEngineId = "YOUR_CUSTOM_SEARCH_ENGINE_ID";

    public ImageSearch()
    {
        var dbRepo = new Repository();
        ApiKey = dbRepo.GetSettingValue(APIKeysEnum.GoogleSearchAPIKey.ToString());
        SearchEngineId = dbRepo.GetSettingValue(APIKeysEnum.GoogleProgrSearchEngineID.ToString());
    }
    public async Task<string> SearchImageLink(string articleTitle)
    {
        // A new service client is built on every call, using the stored key.
        using var customSearchService = new CustomsearchService(new BaseClientService.Initializer
        {
            ApiKey = ApiKey
        });

        var request = customSearchService.Cse.List();
        request.Q = articleTitle; // Query term: article title
        request.Cx = SearchEngineId; // Custom Search Engine ID
        request.SearchType = CseResource.ListRequest.SearchTypeEnum.Image; // Set the search type to image

        Search search = await request.ExecuteAsync();
        if (search.Items != null && search.Items.Any())
        {
            // Return the first image link found in the search results
            return search.Items.First().Link;
        }

        return null; // No image found
    }
}
