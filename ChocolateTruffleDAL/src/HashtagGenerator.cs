/*
 * Asks a completions endpoint for hashtags and keywords drawn from article text, then turns the
 * reply into a list of strings that each start with "#". GenerateHashtagsAndKeywordsAsync
 * refreshes the shared static key from the repository settings on every call. It posts the prompt
 * as form fields and passes the response body to ExtractKeywords, which reads the text of its
 * choices. A failed HTTP status returns null rather than an empty list.
 */
using ChocalateTruffleDAL;
using System.Net.Http.Headers;

public class HashtagGenerator
{
    /// <summary>
    /// The field is static, so each call overwrites it for the whole process.
    /// </summary>
    private static string OpenAiApiKey = "YOUR_OPENAI_API_KEY";
    public static async Task<List<string>> GenerateHashtagsAndKeywordsAsync(string articleText, int numHashtags)
    {
        var dbRepo = new Repository();
        OpenAiApiKey = dbRepo.GetSettingValue(APIKeysEnum.OpenAIAPIKey.ToString());
        string apiUrl = "https://api.openai.com/v1/engines/davinci-codex/completions";


        // The prompt ends with "Keywords:", so the reply's text continues with the keywords.
        string prompt = $"Generate hashtags and keywords based on the following article:\n{articleText}\n\nKeywords:";

        using (var httpClient = new HttpClient())
        {
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", OpenAiApiKey);
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            var content = new FormUrlEncodedContent(new[]
            {
                new KeyValuePair<string, string>("prompt", prompt),
                new KeyValuePair<string, string>("max_tokens", "30"), // Adjust as needed
                new KeyValuePair<string, string>("temperature", "0.5"),
                new KeyValuePair<string, string>("top_p", "1.0"),
                new KeyValuePair<string, string>("n", (numHashtags+5).ToString())
            });

            var response = await httpClient.PostAsync(apiUrl, content);

            if (!response.IsSuccessStatusCode)
            {
                Console.WriteLine("An error occurred while calling the OpenAI API.");
                return null;
            }

            var responseBody = await response.Content.ReadAsStringAsync();
            return ExtractKeywords(responseBody, numHashtags);
        }
    }

    private static List<string> ExtractKeywords(string responseBody, int numKeywords)
    {
        var keywords = new List<string>();
        // Each choice's text continues the prompt after its "Keywords:" marker, so every line of
        // it belongs to the keywords section.
        var lines = System.Text.Json.JsonDocument.Parse(responseBody).RootElement.GetProperty("choices").EnumerateArray()
            .SelectMany(choice => (choice.GetProperty("text").GetString() ?? string.Empty).Split('\n'));

        // Every non-blank line is kept after trimming.
        foreach (var line in lines)
        {
            if (!string.IsNullOrWhiteSpace(line))
            {
                var keyword = line.Trim();
                keywords.Add(keyword);
            }
        }
        // Each entry gets a "#" prefix and the list is cut to numKeywords; for example, 12
        // collected lines with numKeywords 10 return 10.
        return keywords.Select(keyword => "#" + keyword).Take(numKeywords).ToList();
    }
}
