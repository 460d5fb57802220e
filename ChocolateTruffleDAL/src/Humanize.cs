/*
 * Sends text to an outside rewriting service and blocks until the rewritten version is ready. The
 * constructor loads the key from the repository settings and attaches it as a default header on a
 * single HttpClient that both calls reuse. HumanizeText first submits the content with its
 * readability and purpose settings. It then polls the document endpoint by id until the status
 * reads "done" and returns the output field, or throws when the status is missing, "failed" or
 * "error".
 */
using ChocalateTruffleDAL;
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using System.Text.Json;

public class Humanize
{
    private readonly HttpClient httpClient;
    private readonly string apiKey;

    public Humanize()
    {
        var dbRepo = new Repository();
        apiKey = dbRepo.GetSettingValue(APIKeysEnum.UndetectablAPIKey.ToString());

        httpClient = new HttpClient();
        httpClient.DefaultRequestHeaders.Add("api-key", apiKey);
    }

    public string HumanizeText(string text, string readability, string purpose)
    {
        var submitUrl = "https://api.undetectable.ai/submit";
        var documentUrl = "https://api.undetectable.ai/document";

        var data = new
        {
            content = text,
            readability = readability,
            purpose = purpose
        };

        // The call blocks on .Result, so the calling thread waits for each request to finish.
        var response = httpClient.PostAsJsonAsync(submitUrl, data).Result;

        if (!response.IsSuccessStatusCode)
        {
            // A non-success submit status is raised as an exception that carries the reason
            // phrase.
            throw new Exception("Failed to submit document to undetectable: " + response.ReasonPhrase);
        }

        var responseContent = response.Content.ReadAsStringAsync().Result;
        // Property names bind case-sensitively here, which is why DocumentResponse uses the
        // service's lowercase names.
        var documentResponse = JsonSerializer.Deserialize<DocumentResponse>(responseContent);
        // The loop has no attempt limit. It polls every 30 seconds until the status is "done", or
        // throws when a request fails or the service reports no status or a failure.
        while (documentResponse.status != "done")
        {
            if (documentResponse.status == null || documentResponse.status == "failed" || documentResponse.status == "error")
            {
                throw new Exception("Undetectable could not humanize the document: " + documentResponse.status);
            }
            Task.Delay(30000).Wait(); // wait for 30 seconds before checking the document status again

            var retrieveData = new
            {
                id = documentResponse.id
            };

            var retrieveResponse = httpClient.PostAsJsonAsync(documentUrl, retrieveData).Result;

            if (!retrieveResponse.IsSuccessStatusCode)
            {
                throw new Exception("Failed to retrieve document from undetectable: " + retrieveResponse.ReasonPhrase);
            }

            var retrieveContent = retrieveResponse.Content.ReadAsStringAsync().Result;
            documentResponse = JsonSerializer.Deserialize<DocumentResponse>(retrieveContent);
        }

        return documentResponse.output;
    }

    /// <summary>
    /// Mirrors the service's JSON reply; only id, status and output are read.
    /// </summary>
    private class DocumentResponse
    {
        public string id { get; set; }
        public string input { get; set; }
        public string output { get; set; }
        public string readability { get; set; }
        public string purpose { get; set; }
        public int cost { get; set; }
        public string status { get; set; }
        public long created { get; set; }
    }
}
