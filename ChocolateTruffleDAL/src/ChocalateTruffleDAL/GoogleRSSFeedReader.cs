/*
 * Fetches a Google News RSS search as a SyndicationFeed, and can read the OpenSearch total-results
 * count from such a feed.
 */
using HtmlAgilityPack;

namespace ChocalateTruffleDAL
{
    public class GoogleRSSFeedReader
    {
        /// <summary>
        /// Pages are addressed by offset, with start equal to pageNumber times resultsPerPage; page
        /// 2 at 10 results per page asks for start=20. Load or parse errors are rethrown as a plain
        /// Exception holding only the message.
        /// </summary>
        public static System.ServiceModel.Syndication.SyndicationFeed GetGoogleNewsRSSFormat(string searchTerm, int resultsPerPage, int pageNumber)
        {
            string encodedSearchTerm = System.Web.HttpUtility.UrlEncode(searchTerm);
            string url = $"https://news.google.com/rss/search?q={encodedSearchTerm}&num={resultsPerPage}&start={pageNumber * resultsPerPage}";

            try
            {
                using (var reader = System.Xml.XmlReader.Create(url))
                {
                    return System.ServiceModel.Syndication.SyndicationFeed.Load(reader);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error parsing Google News RSS feed: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns 0 when the feed is null, when no totalResults element is present in the
        /// OpenSearch namespace, or when its text is not an integer.
        /// </summary>
        private static int GetRecordsCount(System.ServiceModel.Syndication.SyndicationFeed feed)
        {
            int recordsCount = 0;

            if (feed != null && feed.ElementExtensions != null)
            {
                var totalResultsElement = feed.ElementExtensions.FirstOrDefault(extension => extension.OuterName == "totalResults" && extension.OuterNamespace == "http://a9.com/-/spec/opensearch/1.1/");

                if (totalResultsElement != null && int.TryParse(totalResultsElement.GetObject<string>(), out int count))
                {
                    recordsCount = count;
                }
            }

            return recordsCount;
        }
    }

}
