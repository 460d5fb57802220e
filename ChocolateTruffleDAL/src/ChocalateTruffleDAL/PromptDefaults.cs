/*
 * The default prompt of each kind and the placeholders they are written with. GetPrompt takes the
 * prompt stored on the campaign's channel for that kind when it is not empty, else the default, and
 * fills each [Name] placeholder from the given values whatever its letter case, so [generatedtitle]
 * and [GeneratedTitle] are the same placeholder.
 */
using System.Text.RegularExpressions;

namespace ChocalateTruffleDAL
{
    /// <summary>
    /// Each value selects a stored channel prompt and a default text in GetPrompt's switch. Article
    /// has no arm of its own and uses the discard arm, as would any value outside this list.
    /// </summary>
    public enum PromptTypeEnum
    {
        Article,
        NewsArticle,
        Tweet,
        NewsTweet,
        Title,
        Keyword,
        DalleImage
    }

    /// <summary>
    /// GetPrompt matches on the string keys it is given, not on this enum. A key fills a
    /// placeholder only when its text equals the bracketed name apart from letter case.
    /// </summary>
    public enum PlaceHoldersEnum
    {
        WordCount,
        SourceTitle,
        CampaignTitle,
        CampaignDescription,
        PromoLinksAndKeywords,
        GeneratedArticle,
        GeneratedTitle
    }

    public static class PromptDefaults
    {
        /// <summary>
        /// The title prompt needs a GeneratedArticle value, so it can only be filled once an
        /// article text exists.
        /// </summary>
        public const string TitlePrompt = "Write one catchy title of at most 12 words, without quotes, for this article about [CampaignTitle]: [GeneratedArticle]";

        public const string ArticlePrompt = "Write an engaging article of about [WordCount] words on \"[SourceTitle]\" for a campaign about [CampaignTitle] ([CampaignDescription]). Work these links and keywords in naturally: [PromoLinksAndKeywords]";

        public const string NewsArticlePrompt = "Write a news article of about [WordCount] words reporting on the headline \"[SourceTitle]\" for readers interested in [CampaignTitle] ([CampaignDescription]). Mention these links and keywords where they fit: [PromoLinksAndKeywords]";

        public const string TweetPrompt = "Write a tweet of at most 250 characters on \"[SourceTitle]\" for a campaign about [CampaignTitle] ([CampaignDescription]), using some of these links and keywords: [PromoLinksAndKeywords]";

        public const string NewsTweetPrompt = "Write a tweet of at most 250 characters sharing the news \"[SourceTitle]\" with readers interested in [CampaignTitle] ([CampaignDescription]), using some of these links and keywords: [PromoLinksAndKeywords]";

        /// <summary>
        /// KeywordPrompt and DalleImagePrompt both use [GeneratedTitle], so they need the title
        /// produced from TitlePrompt.
        /// </summary>
        public const string KeywordPrompt = "List five comma-separated keywords, without hashtags or numbering, for the article titled \"[GeneratedTitle]\": [GeneratedArticle]";

        public const string DalleImagePrompt = "A photo-realistic illustration, without any text, for an article titled \"[GeneratedTitle]\" about [CampaignTitle]";

        public static string GetPrompt(PromptTypeEnum promptType, List<Tuple<string, string>> keyValues, string campaignId)
        {
            // The channel may be null. Every switch arm then reads null through ?. and falls back
            // to its default text.
            SocialChannel? channel = new Repository().GetCampaignChannel(campaignId);
            // The channel holds one prompt for the two article and the two tweet kinds.
            var (stored, defaultPrompt) = promptType switch
            {
                PromptTypeEnum.Title => (channel?.TitleCreationPrompt, TitlePrompt),
                PromptTypeEnum.Keyword => (channel?.KeywordGenerationPrompt, KeywordPrompt),
                PromptTypeEnum.DalleImage => (channel?.DalleImageCreationPrompt, DalleImagePrompt),
                PromptTypeEnum.NewsArticle => (channel?.ArticleCreationPrompt, NewsArticlePrompt),
                PromptTypeEnum.Tweet => (channel?.ArticleCreationPrompt, TweetPrompt),
                PromptTypeEnum.NewsTweet => (channel?.ArticleCreationPrompt, NewsTweetPrompt),
                _ => (channel?.ArticleCreationPrompt, ArticlePrompt),
            };
            // A stored prompt that is null or "" counts as unset, so the default is used.
            string prompt = string.IsNullOrEmpty(stored) ? defaultPrompt : stored;

            foreach (var keyValue in keyValues)
            {
                // A match evaluator is used so that a '$' in a value is inserted literally rather
                // than read as a substitution: with value "Save $1 today", "[generatedtitle]"
                // becomes "Save $1 today". Keys are applied in list order, so a placeholder inside
                // an earlier value is filled by a later key. A placeholder with no matching key
                // stays as literal text, and a null value becomes "".
                prompt = Regex.Replace(prompt, Regex.Escape("[" + keyValue.Item1 + "]"), _ => keyValue.Item2 ?? string.Empty, RegexOptions.IgnoreCase);
            }

            // Returns the prompt with every listed placeholder filled.
            return prompt;
        }
    }
}
