/*
 * Turns an HTML string into plain text with regular expressions, and Main runs it once on a sample
 * page and prints the result.
 */
using HtmlAgilityPack;
using System.Text.RegularExpressions;

namespace ChocalateTruffleDAL
{
    public class HtmlParser
    {
        /// <summary>
        /// The lazy pattern removes each tag up to its first '&gt;' and keeps the text between
        /// tags, so "&lt;b&gt;bold&lt;/b&gt;" becomes "bold". Because '.' does not match a newline,
        /// a tag split across lines is left in place. Each listed entity becomes a single space, so
        /// "A&amp;amp;B" gives "A B", and the result is trimmed at both ends.
        /// </summary>
        public static string GetPlainText(string html)
        {
            // Regular expression pattern to remove HTML tags
            string pattern = "<.*?>";

            // Remove images, scripts, and links before the tags, so a script's code goes with it
            string plainText = Regex.Replace(html, @"<img[^>]+>|<a[^>]+>", string.Empty);
            plainText = Regex.Replace(plainText, @"<script[^>]*?>.*?</script>", string.Empty, RegexOptions.IgnoreCase);

            // Remove HTML tags from the input string
            plainText = Regex.Replace(plainText, pattern, string.Empty);

            // Replace specific HTML entities with their corresponding characters
            plainText = Regex.Replace(plainText, "&nbsp;|&amp;|&lt;|&gt;|&quot;", " ");
            return plainText.Trim();
        }

        public static void Main()
        {
            string htmlInput = @"<html><head><title>Example Page</title></head><body><h1>Welcome to my page!</h1><p>This is some <b>bold</b> and <i>italic</i> text.</p><img src=""image.jpg""><a href=""https://example.com"">Link</a><script>alert('Hello, world!');</script></body></html>";
            string plainTextOutput = GetPlainText(htmlInput);
            Console.WriteLine(plainTextOutput);
        }
    }
}
