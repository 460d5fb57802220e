/*
 * Turns a campaign into stored posts. GeneratePosts first enforces the campaign's generation
 * interval, then gathers ideas from one of three sources chosen by the campaign's title-source
 * setting: news feed items, the campaign's own title, or each keyword in its promotional list. For
 * each idea it can ask the text generator for an article, a title and keywords, with each prompt
 * seeing the earlier results through a shared placeholder list, and then look up an image. Each
 * idea is saved as a post and the campaign's last-post time is updated. GenerateIdeasFromFeed and
 * ExtractFeedResults page through the RSS search and drop stale items and links already used.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ChocalateTruffleDAL
{
    public class Generation
    {
        public static object lockObject = new object();
        public async Task GeneratePosts(string title, string description, string promotionLinksAndKeyWords,
            string campaignId, int staleDays, int postCount = 10, bool generateNewArticle = false,
            bool humanizeArticle = false, int wordCount = 500, bool isNews = true, bool createTweet = true,
            bool forcePostCreation = false)
        {
            Repository rep = new Repository();
            var camp = rep.GetCampaign(campaignId);
            // Example: a last post at 10:00 with a 60-minute interval blocks calls until 11:00
            // unless forcePostCreation is true. The interval is checked only once per call, so a
            // single call can still create many posts.
            if (camp != null && camp.LastPostCreatedOn != null 
                && camp.LastPostCreatedOn.Value.AddMinutes(camp.AutoGenerateIntervalInMinutes) > DateTime.Now
                && forcePostCreation==false)
            {
                Logger.Log($"Cannot create new posts before {camp.LastPostCreatedOn.Value.AddMinutes(camp.AutoGenerateIntervalInMinutes)}");
                return;
            }

            var feeds = new List<GeneratableFeeds>();
            // The value is lowercased with spaces removed, so "Feed Title" matches "feedtitle";
            // any other value leaves the idea list empty and nothing is created.
            string source = camp?.PostGenerationTitleSource.ToLower().Replace(" ", "");
            switch (source)
            {
                case "feedtitle":
                    feeds = await GenerateIdeasFromFeed(title, description, promotionLinksAndKeyWords,
                        campaignId, staleDays, postCount);
                    break;
                case "campaigntitle":
                    // This gives one idea from the campaign itself, with no source link.
                    feeds.Add(new GeneratableFeeds()
                    {
                        CampaignDescription = camp.Description,
                        CampaignTitle = camp.Title,
                        Description = camp.Description,
                        PromotionalLinksAndKeywords = camp.PromotionalLinks,
                        Title = camp.Title,
                        Link = string.Empty,
                        LinkDate = DateTime.Now

                    });
                    break;

                case "promotionalkeywords":
                    // Each non-URL entry of the campaign's promotional links becomes its own idea.
                    // The promo list of each idea holds only the URLs, and Link is the first URL,
                    // or empty when there is none.
                    var result = SplitUrlsAndKeywords(camp.PromotionalLinks);
                    foreach (var keyword in result.Item2)
                    {
                        feeds.Add(new GeneratableFeeds()
                        {
                            CampaignDescription = camp.Description,
                            CampaignTitle = camp.Title,
                            Description = "",
                            Title = keyword,
                            PromotionalLinksAndKeywords = ConvertListToCSV(result.Item1),
                            Link = result.Item1.FirstOrDefault() ?? string.Empty,
                            LinkDate = DateTime.Now
                        });
                    }
                    break;
            }
            Logger.Log($"Ideas selected count {feeds.Count}");
            foreach (var generatableIdeas in feeds)
            {
                string article = string.Empty;
                string customTitle = string.Empty;
                string generatedKeywords = string.Empty;
                string imageURL = string.Empty;
                // These are the placeholder values the prompt templates fill in. Later steps
                // append GeneratedArticle and then GeneratedTitle, so the title, keyword and image
                // prompts can use them. CampaignTitle comes from the title argument, while the
                // description comes from the idea.
                List<Tuple<string, string>> keyValues = new List<Tuple<string, string>>();
                keyValues.Add(new Tuple<string, string>(PlaceHoldersEnum.WordCount.ToString(), wordCount.ToString()));
                keyValues.Add(new Tuple<string, string>(PlaceHoldersEnum.SourceTitle.ToString(), generatableIdeas.Title.ToString()));
                keyValues.Add(new Tuple<string, string>(PlaceHoldersEnum.CampaignTitle.ToString(), title.ToString()));
                keyValues.Add(new Tuple<string, string>(PlaceHoldersEnum.CampaignDescription.ToString(), generatableIdeas.CampaignDescription.ToString()));
                keyValues.Add(new Tuple<string, string>(PlaceHoldersEnum.PromoLinksAndKeywords.ToString(), promotionLinksAndKeyWords));
                // When this is false, nothing is generated and the post is saved with only its
                // source title, link and date, while article, title, keywords and image stay
                // empty.
                if (generateNewArticle)
                {

                    string prompt = string.Empty;
                    // isNews and createTweet choose the prompt type: with both at their default of
                    // true it is NewsTweet, and with both false it is Article.
                    if (isNews)
                    {
                        if (createTweet)
                        {
                            prompt = PromptDefaults.GetPrompt(PromptTypeEnum.NewsTweet, keyValues, campaignId);
                        }
                        else
                        {
                            prompt = PromptDefaults.GetPrompt(PromptTypeEnum.NewsArticle, keyValues, campaignId);
                        }
                    }
                    else
                    {
                        if (createTweet)
                        {
                            prompt = PromptDefaults.GetPrompt(PromptTypeEnum.Tweet, keyValues, campaignId);
                        }
                        else
                        {
                            prompt = PromptDefaults.GetPrompt(PromptTypeEnum.Article, keyValues, campaignId);
                        }
                    }

                    try
                    {
                        Logger.Log("Prompt : " + prompt);
                        article = await new NewsArticleWriter().GenerateText(prompt, camp.GPTModel, camp.Temprature);
                        if (humanizeArticle == true && string.IsNullOrEmpty(article) == false)
                        {
                            // A failure in the humanizer is ignored and the unmodified article is
                            // kept.
                            try { article = new Humanize().HumanizeText(article, "Marketing", "Article"); } catch { }
                        }

                        // This entry is added only when generation succeeded, so after a failure
                        // the later prompts run without the generated article.
                        keyValues.Add(new Tuple<string, string>(PlaceHoldersEnum.GeneratedArticle.ToString(), article));
                        Logger.Log(article);
                    }
                    catch (Exception ex)
                    {
                        Logger.Log("Exception : " + ex.Message);
                    }
                    var titlePrompt = PromptDefaults.GetPrompt(PromptTypeEnum.Title, keyValues, campaignId);
                    try
                    {
                        Logger.Log(prompt);
                        customTitle = await new NewsArticleWriter().GenerateText(titlePrompt, camp.GPTModel, camp.Temprature);
                        // Only a title that begins with a double quote is changed, and then every
                        // double quote in it is removed, so "\"Big News\"" becomes Big News.
                        if (customTitle.StartsWith("\"")) customTitle = customTitle.Replace("\"", "");
                        if (humanizeArticle == true && string.IsNullOrEmpty(article) == false)
                        {
                            try { customTitle = new Humanize().HumanizeText(customTitle, "Marketing", "Article"); } catch { }
                        }

                        keyValues.Add(new Tuple<string, string>(PlaceHoldersEnum.GeneratedTitle.ToString(), customTitle));

                        Logger.Log(customTitle);
                    }
                    catch (Exception ex)
                    {
                        Logger.Log("Exception : " + ex.Message);
                    }
                    // The keyword prompt runs after the title prompt so it can use both
                    // GeneratedArticle and GeneratedTitle.
                    var keywordPrompt = PromptDefaults.GetPrompt(PromptTypeEnum.Keyword, keyValues, campaignId);
                    try
                    {
                        Logger.Log(prompt);
                        generatedKeywords = await new NewsArticleWriter().GenerateText(keywordPrompt, camp.GPTModel, camp.Temprature);

                        Logger.Log(customTitle);
                    }
                    catch (Exception ex)
                    {
                        Logger.Log("Exception : " + ex.Message);
                    }

                    try
                    {
                        // The picture source picks the image finder: "dalle" uses an image prompt,
                        // "pixabay" uses the first comma-separated keyword, and any other value,
                        // including null, searches by the idea's source title.
                        if (camp.PictureSource != null && camp.PictureSource.ToLower() == "dalle")
                        {

                            var imagePrompt = PromptDefaults.GetPrompt(PromptTypeEnum.DalleImage, keyValues, campaignId);
                            imageURL = await new DalleImageSearch().SearchImageLink(imagePrompt);
                        }
                        else if (camp.PictureSource != null && camp.PictureSource.ToLower() == "pixabay")
                        {
                            // Split always yields at least one element for a non-null string, so
                            // "coffee, beans" searches "coffee", and the title fallback below is
                            // taken only when generatedKeywords is null.
                            if (generatedKeywords != null && generatedKeywords.Split(",").Length > 0)
                            {
                                imageURL = await new PixabayImageSearch().SearchImageLink(generatedKeywords.Split(",")[0]);
                            }
                            else
                            {
                                imageURL = await new PixabayImageSearch().SearchImageLink(customTitle);
                            }
                        }
                        else
                            //Default image search
                            imageURL = await new ImageSearch().SearchImageLink(generatableIdeas.Title);
                    }
                    catch (Exception ex)
                    {
                        // On failure imageURL stays empty and the post is still saved.
                        Logger.Log(ex.Message);
                    }


                    Logger.Log("Image Link : " + imageURL);

                }

                //Now create a post with these links
                if (camp != null)
                {
                    Post post = new Post();
                    post.CreatedOn = DateTime.Now;
                    post.PostURL = generatableIdeas.Link;
                    post.SocialPostContent = article;
                    post.Title = customTitle;
                    post.SourceTitle = generatableIdeas.Title;
                    post.Campaign = camp;
                    post.SourceDate = generatableIdeas.LinkDate;
                    post.Keywords = generatedKeywords;
                    post.SocialPostImageLink = imageURL ?? string.Empty;

                    // Each post is saved and the campaign timestamp updated at once, so posts for
                    // ideas already processed stay stored if a later idea throws.
                    rep.CreatePost(post);
                    if (camp != null)
                    {
                        camp.LastPostCreatedOn = DateTime.Now;
                        rep.UpdateCampaign(camp);
                    }
                }

            }
        }
        /// <summary>
        /// The input is split on commas and newlines, and each part is trimmed and then classed as
        /// a URL or a keyword by the pattern. Dot-separated word groups, with an optional http or
        /// https prefix and an optional path, count as a URL, while "best beans" has no dot and
        /// becomes a keyword. Parts made only of spaces or of a line end's '\r' are dropped.
        /// </summary>
        private (List<string>, List<string>) SplitUrlsAndKeywords(string input)
        {
            List<string> urlList = new List<string>();
            List<string> keywordList = new List<string>();

            string[] parts = input.Split(new[] { ',', '\n' }, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);

            // Regex pattern to match a general URL.
            string urlPattern = @"^(http(s)?:\/\/)?([\w-]+\.)+[\w-]+(\/[\w- .\/?%&=]*)?$";

            foreach (var part in parts)
            {
                string trimmedPart = part.Trim();
                if (System.Text.RegularExpressions.Regex.IsMatch(trimmedPart, urlPattern))
                {
                    urlList.Add(trimmedPart);
                }
                else
                {
                    keywordList.Add(trimmedPart);
                }
            }

            return (urlList, keywordList);
        }

        private string ConvertListToCSV(List<string> inputList)
        {
            // Parts are joined with commas and no spaces, and an empty list gives an empty string.
            return string.Join(",", inputList);
        }

        private static async Task<List<GeneratableFeeds>> GenerateIdeasFromFeed(string title, string description, string promotionLinksAndKeyWords,
            string campaignId, int staleDays, int postCount)
        {
            // The loop ends only through the break: once more than 10 pages have been read, or
            // once the ideas number more than postCount. Example: with postCount 10 it keeps
            // reading pages until it has 11 ideas or has read 11 pages, and Take then keeps the
            // first 10 in page order. Page numbers start from 1.
            List<GeneratableFeeds> genForLinks = new List<GeneratableFeeds>();
            int pagesParsed = 0;
            bool exit = false;
            while (exit == false || genForLinks.Count < postCount || pagesParsed < 10)
            {
                Logger.Log("Searching news and articles for " + title);

                var feedResult = GoogleRSSFeedReader.GetGoogleNewsRSSFormat(title, 10, pagesParsed + 1);
                Logger.Log("Search results found : " + feedResult.Items.Count() + " on page " + (pagesParsed + 1));


                genForLinks.AddRange(await ExtractFeedResults(title, description, promotionLinksAndKeyWords, campaignId, staleDays, feedResult!));
                Logger.Log($"Total unique search results on the current page that are not having a post created already: {genForLinks.Count}");
                pagesParsed = pagesParsed + 1;
                Logger.Log($"Total ideas{genForLinks.Count} of {postCount}");
                //Adding to stop infinite loop bcz some search queries not getting new feed results to parse. so exiting the loop
                if (pagesParsed > 10 || genForLinks.Count > postCount)
                {
                    Logger.Log("Stopping more idea scarpping as user set limit reached or maximum 10 page search limit reached.");
                    exit = true;
                    break;
                }
            }
            genForLinks = genForLinks.Take(postCount).ToList();

            return genForLinks;
        }


        private static async Task<List<GeneratableFeeds>> ExtractFeedResults(string title, string description, string promotionLinksAndKeyWords,
            string campaignName, int staleDays, System.ServiceModel.Syndication.SyndicationFeed feedResult)
        {
            // An item is skipped when it is stale, or when any of its links already has a post for
            // this campaign (the id passed in as campaignName). Otherwise Link is the last of its
            // links that has no post.
            List<GeneratableFeeds> idea = new List<GeneratableFeeds>();
            foreach (var item in feedResult!.Items)
            {
                bool foundDuplicate = false;
                string foundLink = string.Empty;
                var publishDate = item.PublishDate.DateTime;
                if (staleDays > 0)
                {
                    // The publish date at midnight is compared with a cutoff that carries the
                    // current time of day. Example: staleDays 3 at 14:00 on the 15th gives a
                    // cutoff of 14:00 on the 12th, so an item published at 18:00 on the 12th is
                    // dropped. A staleDays of 0 or less turns the check off.
                    if (item.PublishDate.Date < DateTime.Now.AddDays(-staleDays))
                    {
                        continue;
                    }
                }
                Repository repository = new Repository();
                foreach (var link in item!.Links)
                {
                    if (repository.PostExistForSourceArticle(link.Uri.ToString(), campaignName))
                        foundDuplicate = true;
                    else
                        foundLink = link.Uri.ToString();
                }
                if (foundDuplicate == false)
                {
                    idea.Add(new GeneratableFeeds()
                    {
                        Link = foundLink,
                        LinkDate = publishDate,
                        Title = item!.Title.Text,
                        Description = item!.Summary.Text,
                        CampaignTitle = title,
                        CampaignDescription = description,
                        PromotionalLinksAndKeywords = promotionLinksAndKeyWords
                    });
                }
            }
            return idea;
        }
    }
    /// <summary>
    /// Holds one idea waiting for generation; LinkDate becomes the post's source date and Link its
    /// post URL.
    /// </summary>
    public class GeneratableFeeds
    {
        public DateTime? LinkDate { get; set; }
        public string Link { get; set; } = string.Empty;
        public string Title { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public string CampaignTitle { get; set; } = string.Empty;
        public string CampaignDescription { get; set; } = string.Empty;
        public string PromotionalLinksAndKeywords { get; set; } = string.Empty;
    }
}
