/*
 * Loads a page from a URL and flattens its title, meta keywords, meta description and heading
 * sections into one labelled string. ExtractArticle parses the document once. For each matched
 * element with visible text it calls ExtractContentUnderHeading, which walks that element's
 * following siblings to gather text. A missing title or meta tag yields an empty value rather than
 * null, so every label is always present in the result.
 */
using HtmlAgilityPack;
using System;
using System.Linq;
using System.Text.RegularExpressions;

public class ArticleExtractor
{
    /// <summary>
    /// Matches the names of the heading elements h1 to h6.
    /// </summary>
    private static readonly Regex HeadingName = new Regex("^h[1-6]$", RegexOptions.IgnoreCase);

    public static string ExtractArticle(string url)
    {
        string postBody = string.Empty;
        HtmlWeb web = new HtmlWeb();
        HtmlDocument doc = web.Load(url);

        // Extract title
        string title = doc.DocumentNode.SelectSingleNode("//title")?.InnerText?.Trim() ?? "";
        // Titles longer than 100 characters are cut to their first 100; shorter ones pass
        // unchanged.
        if (title.Length > 100)
            title = title.Substring(0, 100);

        // Extract keywords
        string keywords = doc.DocumentNode.SelectSingleNode("//meta[@name='keywords']")?.GetAttributeValue("content", "")?.Trim() ?? "";

        // Extract description
        string description = doc.DocumentNode.SelectSingleNode("//meta[@name='description']")?.GetAttributeValue("content", "")?.Trim() ?? "";

        postBody += "Title: " + title;
        postBody += "Keywords: " + keywords;
        postBody += "Description: " + description;

        // Extract headings and content
        foreach (var node in doc.DocumentNode.Descendants()
            .Where(node => HeadingName.IsMatch(node.Name)))
        {
            string headingText = node.InnerText.Trim();
            // Elements whose text is blank after trimming add nothing to the body.
            if (!string.IsNullOrWhiteSpace(headingText))
            {
                // Extract content until the next heading
                string content = ExtractContentUnderHeading(node);
                postBody += "Heading: " + headingText;
                postBody += "Content: " + content;
            }
        }

        return postBody;
    }
    private static string ExtractContentUnderHeading(HtmlNode headingNode)
    {
        HtmlNode nextNode = headingNode.NextSibling;
        string content = "";

        // The walk ends at the last sibling or at the first h1 to h6 sibling.
        // Text nodes and elements such as paragraphs contribute their text; comments do not.
        while (nextNode != null && !HeadingName.IsMatch(nextNode.Name))
        {
            if (nextNode.NodeType == HtmlNodeType.Text || nextNode.NodeType == HtmlNodeType.Element)
            {
                content += nextNode.InnerText.Trim();
            }
            // Content is capped at 500 characters: if a text node pushes the total to 620, it is
            // cut to 500 and the walk stops there.
            if (content.Length > 500)
            {
                content = content.Substring(0, 500);
                break;
            }

            nextNode = nextNode.NextSibling;
        }
        return content;
    }

}
