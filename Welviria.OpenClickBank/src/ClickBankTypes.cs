/*
 * The client-side types the interfaces name: the configuration, the exception for a failed call
 * and the paged response.
 */
namespace Welviria.OpenClickBank
{
    public class OpenClickBankConfig
    {
        /// <summary>The API key, with its "API-" prefix.</summary>
        public string ApiKey { get; set; }

        /// <summary>Optional legacy "DEV-" key; when set, Authorization is "DEV-…:API-…".</summary>
        public string DeveloperKey { get; set; }

        /// <summary>The live API unless a caller points it elsewhere.</summary>
        public string BaseUrl { get; set; } = "https://api.clickbank.com/rest";
    }

    public class ClickBankApiException : Exception
    {
        public ClickBankApiException(string message, int statusCode, string response, IReadOnlyDictionary<string, IEnumerable<string>> headers = null, Exception innerException = null)
            : base($"{message} (status {statusCode}): {response}", innerException)
        {
            StatusCode = statusCode;
            Response = response;
            Headers = headers ?? new Dictionary<string, IEnumerable<string>>();
        }

        public int StatusCode { get; }

        public string Response { get; }

        public IReadOnlyDictionary<string, IEnumerable<string>> Headers { get; }
    }

    public class ClickBankResponse<T>
    {
        public T Data { get; set; }

        public int StatusCode { get; set; }

        /// <summary>206 Partial Content: later pages hold more rows.</summary>
        public bool HasMore => StatusCode == 206;

        public int Page { get; set; }
    }
}
