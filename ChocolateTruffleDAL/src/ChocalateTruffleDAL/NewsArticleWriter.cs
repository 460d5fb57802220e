/*
 * Sends one prompt as a user chat message to the OpenAI chat completion API and returns the reply
 * text. The API key is read once from stored settings when the writer is built, and each call
 * picks the model by a short name and sets the sampling temperature.
 */
using OpenAI;
using HtmlAgilityPack;
using OpenAI.Interfaces;
using OpenAI.Managers;
using OpenAI.ObjectModels;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using OpenAI.ObjectModels.RequestModels;
using OpenAI.ObjectModels.ResponseModels;
using OpenAI.ObjectModels.SharedModels;

namespace ChocalateTruffleDAL
{
    public class NewsArticleWriter
    {
        private readonly string apiKey;

        public NewsArticleWriter()
        {
            apiKey = new Repository().GetSettingValue(APIKeysEnum.OpenAIAPIKey.ToString());
        }

        public async Task<string> GenerateText(string prompt, string model = "GPT_3.5Turbo",float temp=0.5f)
        {
            string article = string.Empty;

            var openAiService = new OpenAIService(new OpenAiOptions()
            {
                ApiKey = apiKey
            });

            // Model names are compared case-insensitively, so "gpt_4" matches the Gpt_4 branch;
            // any name other than the three known ones keeps this GPT-3.5 Turbo default.
            string gptModelToUse = OpenAI.ObjectModels.Models.ChatGpt3_5Turbo;

            if(model.ToLower() == "GPT_3.5Turbo".ToLower())
            {
                gptModelToUse = OpenAI.ObjectModels.Models.ChatGpt3_5Turbo;
            }
            else if (model.ToLower() == "GPT_4".ToLower())
            {
                gptModelToUse = OpenAI.ObjectModels.Models.Gpt_4;
            }
            else if(model.ToLower() == "GPT_4_32K".ToLower())
            {
                gptModelToUse = OpenAI.ObjectModels.Models.Gpt_4_32k;
            }

            openAiService.SetDefaultModelId(gptModelToUse);
            
            var completionResult = await openAiService.ChatCompletion.CreateCompletion(new ChatCompletionCreateRequest()
            {
                Messages = new List<ChatMessage>()
        {
            new ChatMessage("user",prompt)
        },
                Temperature = temp,
                N = 1,                                
            });


            // With N set to 1 the loop normally appends a single choice. A failed call throws with
            // the service's error code and message, or "Unknown Error" when no error detail came
            // back, so callers must handle exceptions.
            if (completionResult.Successful)
            {
                foreach (ChatChoiceResponse choice in completionResult.Choices)
                {
                    article += choice.Message.Content;
                }
            }
            else
            {
                if (completionResult.Error == null)
                {
                    throw new Exception("Unknown Error");
                }
                throw new Exception($"{completionResult.Error.Code}:{completionResult.Error.Message}");
            }

            return article;
        }


    }
}
