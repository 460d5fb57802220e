/*
 * How a post is shared on Facebook: as text, or as a link to its URL.
 */
namespace ChocalateTruffleDAL
{
    public enum ArticleType
    {
        Text,
        Link,
        URL,
        HeadlineWithLink
    }
}
