/*
 * Downloads a page with HtmlAgilityPack and extracts its text in one of three ways: a single
 * content div, the text of every div, or a list of distinct words.
 */
using HtmlAgilityPack;

namespace ChocalateTruffleDAL
{
    public class WebScraper
    {
        /// <summary>
        /// Returns null when the page has no div with that id; InnerText includes the text of all
        /// nested elements.
        /// </summary>
        public static string GetMainContent(string url)
        {
            var web = new HtmlWeb();
            var doc = web.Load(url);

            // The main content is expected within a <div> element with the id "main-content"
            var mainContent = doc.DocumentNode.SelectSingleNode("//div[@id='main-content']");
            if (mainContent != null)
            {
                return mainContent.InnerText;
            }

            return null;
        }

        /// <summary>
        /// Every div is visited, including divs inside other divs, so nested text appears once for
        /// each enclosing div. Whitespace-only divs are skipped, and a page without divs gives an
        /// empty string.
        /// </summary>
        public static string GetReadableText(string url)
        {
            var web = new HtmlWeb();
            var doc = web.Load(url);

            // Select all <div> elements and extract their inner text
            var divNodes = doc.DocumentNode.SelectNodes("//div");
            var textBuilder = new System.Text.StringBuilder();
            if (divNodes != null)
            {
                foreach (var divNode in divNodes)
                {
                    var divText = divNode.InnerText.Trim();
                    if (!string.IsNullOrWhiteSpace(divText))
                    {
                        textBuilder.AppendLine(divText);
                    }
                }
            }

            return textBuilder.ToString().Trim();
        }

        public static List<string> GetKeywordList(string url)
        {
            var web = new HtmlWeb();
            var doc = web.Load(url);

            // Split the whole document text into words and drop the stop words
            var words = doc.DocumentNode.InnerText.Split(new char[] { ' ', '\t', '\n', '\r', '.', ',', ';', '!', '?' }, StringSplitOptions.RemoveEmptyEntries);

            // The stop words are matched case-insensitively.
            var stopWords = new HashSet<string>(new[] { "a", "an", "and", "the", "in", "on", "is", "are", "was", "were", "at", "to" }, StringComparer.OrdinalIgnoreCase);

            // Words are lowercased, stop words are dropped and duplicates removed in first-seen
            // order, so "The Cat. the cat" gives ["cat"]. Punctuation missing from the split list,
            // such as ':' or quotes, stays attached to its word.
            return words.Select(word => word.ToLower()).Where(word => !stopWords.Contains(word)).Distinct().ToList();
        }

    }

}
