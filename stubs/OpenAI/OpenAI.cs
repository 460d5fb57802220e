/*
 * Stub: replaces the OpenAI SDK (namespaces OpenAI, OpenAI.Interfaces, OpenAI.Managers,
 * OpenAI.ObjectModels and its RequestModels, ResponseModels, SharedModels and
 * ResponseModels.ImageResponseModel), which is not served here. Only the members that
 * NewsArticleWriter and DalleImageSearch call exist, and each call is handed on to the served
 * successor package Betalgo.Ranul.OpenAI, which makes the real request.
 */
using Ranul = Betalgo.Ranul.OpenAI;
using OpenAI.ObjectModels.RequestModels;
using OpenAI.ObjectModels.ResponseModels;
using OpenAI.ObjectModels.ResponseModels.ImageResponseModel;
using OpenAI.ObjectModels.SharedModels;

namespace OpenAI
{
    public class OpenAiOptions
    {
        public string? ApiKey { get; set; }

        /// <summary>
        /// Taken from OPENAI_BASE_DOMAIN when it is set, so a run or a test can point the client at
        /// this machine; otherwise the package's own default is kept.
        /// </summary>
        public string? BaseDomain { get; set; } = Environment.GetEnvironmentVariable("OPENAI_BASE_DOMAIN");
    }
}

namespace OpenAI.Interfaces
{
    public interface IChatCompletionService
    {
        Task<ChatCompletionCreateResponse> CreateCompletion(ChatCompletionCreateRequest request, string? modelId = null, CancellationToken cancellationToken = default);
    }

    public interface IImageService
    {
        Task<ImageCreateResponse> CreateImage(ImageCreateRequest request, CancellationToken cancellationToken = default);
    }
}

namespace OpenAI.Managers
{
    public class OpenAIService : Interfaces.IChatCompletionService, Interfaces.IImageService
    {
        private readonly Ranul.Managers.OpenAIService inner;

        public OpenAIService(OpenAiOptions settings)
        {
            var options = new Ranul.OpenAIOptions { ApiKey = settings.ApiKey ?? string.Empty };
            if (!string.IsNullOrEmpty(settings.BaseDomain))
            {
                options.BaseDomain = settings.BaseDomain;
            }
            inner = new Ranul.Managers.OpenAIService(options);
        }

        public Interfaces.IChatCompletionService ChatCompletion => this;

        public Interfaces.IImageService Image => this;

        public void SetDefaultModelId(string modelId) => inner.SetDefaultModelId(modelId);

        public async Task<ChatCompletionCreateResponse> CreateCompletion(ChatCompletionCreateRequest request, string? modelId = null, CancellationToken cancellationToken = default)
        {
            // Only Messages, Temperature, N and Model are handed on; the SDK's request also
            // carries fields such as MaxTokens, which this stub neither holds nor sends.
            var reply = await inner.ChatCompletion.CreateCompletion(new Ranul.ObjectModels.RequestModels.ChatCompletionCreateRequest
            {
                Messages = request.Messages.Select(m => new Ranul.ObjectModels.RequestModels.ChatMessage(m.Role, m.Content)).ToList(),
                Temperature = request.Temperature,
                N = request.N,
                Model = request.Model
            }, modelId, cancellationToken);
            return new ChatCompletionCreateResponse
            {
                Successful = reply.Successful,
                Error = reply.Error == null ? null : new Error { Code = reply.Error.Code, Message = reply.Error.Message },
                Choices = (reply.Choices ?? new()).Select(c => new ChatChoiceResponse
                {
                    Message = new ChatMessage(c.Message.Role, c.Message.Content ?? string.Empty)
                }).ToList()
            };
        }

        public async Task<ImageCreateResponse> CreateImage(ImageCreateRequest request, CancellationToken cancellationToken = default)
        {
            var reply = await inner.Image.CreateImage(new Ranul.Contracts.Requests.Image.CreateImageRequest
            {
                Prompt = request.Prompt,
                N = request.N,
                Size = request.Size == null ? null : (Ranul.Contracts.Enums.Image.ImageSize)request.Size,
                ResponseFormat = request.ResponseFormat == null ? null : (Ranul.Contracts.Enums.Image.ImageResponseFormat)request.ResponseFormat,
                User = request.User!
            }, cancellationToken);
            return new ImageCreateResponse
            {
                Successful = reply.Successful,
                Error = reply.Error == null ? null : new Error { Code = reply.Error.Code, Message = reply.Error.Message },
                Results = (reply.Data ?? new()).Select(r => new ImageCreateResponse.ImageDataResult { Url = r.Url }).ToList()
            };
        }
    }
}

namespace OpenAI.ObjectModels
{
    public static class Models
    {
        public static string ChatGpt3_5Turbo => Ranul.ObjectModels.Models.Gpt_3_5_Turbo;
        public static string Gpt_4 => Ranul.ObjectModels.Models.Gpt_4;
        public static string Gpt_4_32k => Ranul.ObjectModels.Models.Gpt_4_32k;
    }

    public static class StaticValues
    {
        public static class ImageStatics
        {
            public static class Size
            {
                public static string Size512 => Ranul.Contracts.Enums.Image.ImageSize.Size512;
            }

            public static class ResponseFormat
            {
                public static string Url => Ranul.Contracts.Enums.Image.ImageResponseFormat.Url;
            }
        }
    }
}

namespace OpenAI.ObjectModels.RequestModels
{
    public class ChatMessage
    {
        public ChatMessage(string role, string content)
        {
            Role = role;
            Content = content;
        }

        public string Role { get; set; }
        public string Content { get; set; }
    }

    public class ChatCompletionCreateRequest
    {
        public List<ChatMessage> Messages { get; set; } = new();
        public float? Temperature { get; set; }
        public int? N { get; set; }
        public string? Model { get; set; }
    }

    public class ImageCreateRequest
    {
        public string Prompt { get; set; } = string.Empty;
        public int? N { get; set; }
        public string? Size { get; set; }
        public string? ResponseFormat { get; set; }
        public string? User { get; set; }
    }
}

namespace OpenAI.ObjectModels.SharedModels
{
    public class Error
    {
        public string? Code { get; set; }
        public string? Message { get; set; }
    }
}

namespace OpenAI.ObjectModels.ResponseModels
{
    using OpenAI.ObjectModels.SharedModels;

    public class ChatChoiceResponse
    {
        public ChatMessage Message { get; set; } = new ChatMessage("assistant", string.Empty);
    }

    public class ChatCompletionCreateResponse
    {
        public bool Successful { get; set; }
        public Error? Error { get; set; }
        public List<ChatChoiceResponse> Choices { get; set; } = new();
    }
}

namespace OpenAI.ObjectModels.ResponseModels.ImageResponseModel
{
    using OpenAI.ObjectModels.SharedModels;

    public class ImageCreateResponse
    {
        public bool Successful { get; set; }
        public Error? Error { get; set; }
        public List<ImageDataResult> Results { get; set; } = new();

        public class ImageDataResult
        {
            public string? Url { get; set; }
        }
    }
}
