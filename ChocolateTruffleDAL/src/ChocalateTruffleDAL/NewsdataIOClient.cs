/*
 * Queries the news API at ApiBaseUrl for English articles matching a term, using the key given at
 * construction, and returns the raw JSON text.
 */
using System.Text.Json;

namespace ChocalateTruffleDAL
{
    public class NewsdataIOClient
    {
        private readonly string apiKey;
        private const string ApiBaseUrl = "https://newsdata.io/api/1/";

        public NewsdataIOClient(string apiKey)
        {
            this.apiKey = apiKey;
        }       

        /// <summary>
        /// The body is returned whatever the HTTP status, so an error reply also arrives as text;
        /// only HttpRequestException is turned into a plain Exception.
        /// </summary>
        public async Task<string> GetLatestArticles(string searchTerm)
        {
            using (var httpClient = new HttpClient())
            {
                string requestUri = $"{ApiBaseUrl}news?apikey={this.apiKey}&q={Uri.EscapeDataString(searchTerm)}&language=en";

                try
                {
                    var response = await httpClient.GetAsync(requestUri);
                    return await response.Content.ReadAsStringAsync();
                }
                catch (HttpRequestException ex)
                {
                    throw new Exception("Error: " + ex.Message);
                }
            }
        }
    }

}
