/*
 * Builds the one HTML page that PostViewer shows for a post: its image, title, source, content,
 * keywords, dates and link, every value HTML-encoded.
 */
using System.Net;

namespace ChocalateTruffleDAL
{
    public static class ReportGenerator
    {
        public static string GenerateSocialMediaPost(string imageLink, string postUrl, string title, string sourceTitle, string content, string keywords, string postedDate, string sourceDate)
        {
            string E(string? value) => WebUtility.HtmlEncode(value ?? string.Empty);
            return $@"<!DOCTYPE html>
<html>
<head><meta charset=""utf-8""><title>{E(title)}</title></head>
<body style=""font-family:Segoe UI,Arial,sans-serif;max-width:700px;margin:auto"">
<img src=""{E(imageLink)}"" alt=""{E(title)}"" style=""max-width:100%""/>
<h1>{E(title)}</h1>
<p><i>Source: {E(sourceTitle)} ({E(sourceDate)})</i></p>
<p style=""white-space:pre-wrap"">{E(content)}</p>
<p><b>Keywords:</b> {E(keywords)}</p>
<p><b>Posted:</b> {E(postedDate)}</p>
<p><a href=""{E(postUrl)}"">{E(postUrl)}</a></p>
</body>
</html>";
        }
    }
}
