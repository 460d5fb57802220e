/*
 * Generates an image from a text prompt with the OpenAI image API and returns the URL where it is
 * hosted. The constructor reads the key from the repository settings. Each call builds a fresh
 * service, requests exactly one 512x512 image delivered as a URL, and takes the first result.
 */
using ChocalateTruffleDAL;
using OpenAI;
using OpenAI.Interfaces;
using OpenAI.Managers;
using OpenAI.ObjectModels;
using OpenAI.ObjectModels.RequestModels;
using OpenAI.ObjectModels.ResponseModels.ImageResponseModel;
using System;
using System.Linq;
using System.Threading.Tasks;

public class DalleImageSearch
{
    private readonly string apiKey;

    public DalleImageSearch()
    {
        var dbRepo = new Repository();
        apiKey = dbRepo.GetSettingValue(APIKeysEnum.OpenAIAPIKey.ToString());
    }
    /// <summary>
    /// Create a image with DALL-E
    /// </summary>
    /// <param name="prompt">Image Prompt</param>
    public async Task<string> SearchImageLink(string prompt)
    {
        IImageService openAiService = new OpenAIService(new OpenAiOptions()
        {
            ApiKey = apiKey
        }).Image;
        var imageResult = await openAiService.CreateImage(new ImageCreateRequest
        {
            Prompt = prompt,
            N = 1,
            Size = StaticValues.ImageStatics.Size.Size512,
            ResponseFormat = StaticValues.ImageStatics.ResponseFormat.Url,
            User = "TestUser"
        });

        // A null result, or an error reply with no result list, gives an empty string. Otherwise the
        // first URL is returned, and FirstOrDefault yields null when the result list is empty.
        return imageResult?.Results != null ? imageResult.Results.Select(r => r.Url).FirstOrDefault() : "";
    }
}
