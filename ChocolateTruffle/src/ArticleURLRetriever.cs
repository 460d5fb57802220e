/*
 * Finds where a web address redirects to by sending requests that do not follow redirects on their
 * own and then reading the Location header. GetRedirectedUrl makes one asynchronous GET and
 * reports only a 302 target. GetFinalRedirect follows a chain of HEAD requests one hop at a time,
 * resolves relative targets against the current address, and stops at success, at a status that is
 * not a redirect, on an error, or at the hop limit. GetUrl makes a single HEAD request with a
 * timeout and returns the raw Location of any 3xx answer. The methods share no state.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

public class ArticleURLRetriever
{
    public static async Task<string> GetRedirectedUrl(string url)
    {
        // With automatic redirects turned off, the 3xx response itself comes back, so its Location
        // header can be read.
        var handler = new HttpClientHandler
        {
            AllowAutoRedirect = false
        };
        string redirectedAddress = url;
        using (HttpClient client = new HttpClient(handler))
        using (HttpResponseMessage response = await client.GetAsync(url))
        using (HttpContent content = response.Content)
        {
            HttpResponseHeaders headers = response.Headers;
            if (headers != null && headers.Location != null)
            {
                // Only a 302 counts here. A 301, 303 or 307 that has a Location still returns the
                // input url unchanged.
                if (response.StatusCode == HttpStatusCode.Found)
                    redirectedAddress = headers.Location.AbsoluteUri;
            }
        }
        return redirectedAddress;
    }

    public static string GetFinalRedirect(string url)
    {
        if (string.IsNullOrWhiteSpace(url))
            return url;

        // The loop condition uses post-decrement and is checked after each hop: 8 down to 1 pass
        // and 0 fails, so at most nine requests are made.
        int maxRedirCount = 8;  // prevent infinite loops

        string newUrl = url;
        do
        {
            HttpWebRequest req = null;
            HttpWebResponse resp = null;
            try
            {
                req = (HttpWebRequest)HttpWebRequest.Create(url);
                req.Method = "HEAD";
                req.AllowAutoRedirect = false;
                resp = (HttpWebResponse)req.GetResponse();
                switch (resp.StatusCode)
                {
                    case HttpStatusCode.OK:
                        return newUrl;
                    case HttpStatusCode.Redirect:
                    case HttpStatusCode.MovedPermanently:
                    case HttpStatusCode.RedirectKeepVerb:
                    case HttpStatusCode.RedirectMethod:
                        newUrl = resp.Headers["Location"];
                        if (newUrl == null)
                            return url;

                        // A Location such as /next has no scheme, so it is joined to the scheme
                        // and host of the url just requested.
                        if (newUrl.IndexOf("://", System.StringComparison.Ordinal) == -1)
                        {
                            // Doesn't have a URL Schema, meaning it's a relative or absolute URL
                            var u = new Uri(new Uri(url), newUrl);
                            newUrl = u.ToString();
                        }
                        break;
                    default:
                        return newUrl;
                }
                // The next pass requests the address that was just resolved.
                url = newUrl;
            }
            catch (WebException ex)
            {
                // An error status comes with a response of its own, which is closed here.
                ex.Response?.Close();
                // Return the last known good URL
                return newUrl;
            }
            catch (Exception)
            {
                // Other failures yield null rather than a url, such as a Location that Uri cannot
                // parse.
                return null;
            }
            finally
            {
                if (resp != null)
                    resp.Close();
            }
        } while (maxRedirCount-- > 0);

        return newUrl;
    }

    public static string GetUrl(string url)
    {
        string location = url;
        var request = WebRequest.Create(url) as HttpWebRequest;
        request.AllowAutoRedirect = false;
        request.Timeout = 10000;
        request.Method = "HEAD";
        using (var response = request.GetResponse() as HttpWebResponse)
        {
            if ((int)response.StatusCode >= 300 && (int)response.StatusCode <= 399)
            {
                // A 3xx answer without a Location yields the literal text "NULL" rather than a
                // null reference. A 2xx answer returns the input url. Error statuses make
                // GetResponse throw, and nothing in this method catches that.
                location = response.Headers["Location"] ?? "NULL";
                response.Close();
            }
        }
        return location;
    }
}
