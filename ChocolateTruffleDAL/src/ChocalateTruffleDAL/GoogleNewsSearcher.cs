/*
 * Looks up articles for a subject through the Google Custom Search API and a news search endpoint,
 * and reads raw page text. The constructor loads the API key and search engine id from stored
 * settings, and SearchArticles queries with the engine id loaded there, returning only the first
 * hit. SearchNews sends a plain HTTP GET and writes the reply to the console instead of returning
 * it.
 */
using Google.Apis.Customsearch.v1;
using Google.Apis.Services;
using System.Net.Http.Json;

namespace ChocalateTruffleDAL
{
    public class GoogleNewsSearcher
    {
        private const string BaseUrl = "https://news.googleapis.com/news/v3/search";
        private string ApiKey = "GOOGLENEWS_API_KEY";
        private string ProgrammableSearchEngine = "PROGRAM_SEARCH_ID";
        public GoogleNewsSearcher()
        {
            // The settings are read once here and replace the placeholder field values.
            Repository repository = new Repository();
            this.ApiKey = repository.GetSettingValue(APIKeysEnum.GoogleSearchAPIKey.ToString());
            this.ProgrammableSearchEngine = repository.GetSettingValue(APIKeysEnum.GoogleProgrSearchEngineID.ToString());
        }
        public class SearchResult
        {
            public string URL { get; set; } = string.Empty;
            public string Title { get; set; } = string.Empty;
            public string ImageURL { get; set; } = string.Empty;
        }
        /// <summary>
        /// Only the first item is returned; when the loop has nothing to visit, an empty
        /// SearchResult with all-empty strings comes back. ImageURL holds the page that contains
        /// the image, not the image file itself.
        /// </summary>
        public SearchResult SearchArticles(string subject, string apiKey, string programableSearchEngineID)
        {
            this.ApiKey = apiKey;
            var service = new CustomsearchService(new BaseClientService.Initializer
            {
                ApiKey = apiKey
            });

            var request = service.Cse.List();
            request.Cx = this.ProgrammableSearchEngine;
            request.Q = subject;
            var result = request.Execute();
            foreach (var resultItem in result.Items)
            {
                var item = new SearchResult();
                item.Title = resultItem.Title;
                item.URL = resultItem.FormattedUrl;
                if (resultItem.Image != null && resultItem.Image.ContextLink != null)
                {
                    item.ImageURL = resultItem.Image.ContextLink;
                }

                return item;
            }
            return new SearchResult();
        }

        public static async Task<string> ReadUrlContent(string url)
        {
            // Returns the whole response body as a string; a non-success status throws
            // HttpRequestException.
            using HttpClient httpClient = new HttpClient();
            return await httpClient.GetStringAsync(url);
        }
        public async Task SearchNews(string subjectTitle, string subjectDescription, string apiKey)
        {
            var client = new HttpClient();
            this.ApiKey = apiKey;
            string queryUrl = $"{BaseUrl}?q={Uri.EscapeDataString(subjectTitle)}&topic={Uri.EscapeDataString(subjectDescription)}&key={ApiKey}";
            try
            {
                HttpResponseMessage response = await client.GetAsync(queryUrl);
                response.EnsureSuccessStatusCode();

                var responseData = await response.Content.ReadAsStringAsync();
                Console.WriteLine(responseData);
            }
            catch (Exception ex)
            {
                // Any failure, including a non-success status raised by EnsureSuccessStatusCode,
                // is rethrown as a plain Exception that carries only the message text.
                throw new Exception("An error occurred: " + ex.Message);
            }
            finally
            {
                client.Dispose();
            }
        }
    }

}
