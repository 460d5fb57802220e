/*
 * Stub: replaces the Google.Apis.Customsearch.v1 package, which is not served here. It holds only
 * what ImageSearch and GoogleNewsSearcher call: the service, Cse.List() with its q, cx and
 * searchType parameters, and the Search and Result data they read. It is built on the served
 * Google.Apis package, which sends the real GET customsearch/v1 request and parses the reply.
 */
using Google.Apis.Customsearch.v1.Data;
using Google.Apis.Requests;
using Google.Apis.Services;
using Google.Apis.Util;
using Newtonsoft.Json;

namespace Google.Apis.Customsearch.v1
{
    public class CustomsearchService : BaseClientService
    {
        public CustomsearchService(Initializer initializer) : base(initializer)
        {
            Cse = new CseResource(this);
        }

        public CseResource Cse { get; }

        public override string Name => "customsearch";

        public override string BaseUri => BaseUriOverride ?? "https://customsearch.googleapis.com/";

        public override string BasePath => "";

        public override IList<string> Features => Array.Empty<string>();
    }

    public class CseResource
    {
        private readonly IClientService service;

        public CseResource(IClientService service)
        {
            this.service = service;
        }

        public ListRequest List() => new ListRequest(service);

        public class ListRequest : ClientServiceRequest<Search>
        {
            public ListRequest(IClientService service) : base(service)
            {
                InitParameters();
            }

            public enum SearchTypeEnum
            {
                [StringValue("searchTypeUndefined")]
                SearchTypeUndefined = 0,
                [StringValue("image")]
                Image = 1,
            }

            [RequestParameter("q", RequestParameterType.Query)]
            public virtual string? Q { get; set; }

            [RequestParameter("cx", RequestParameterType.Query)]
            public virtual string? Cx { get; set; }

            [RequestParameter("searchType", RequestParameterType.Query)]
            public virtual SearchTypeEnum? SearchType { get; set; }

            public override string MethodName => "list";

            public override string HttpMethod => "GET";

            public override string RestPath => "customsearch/v1";

            protected override void InitParameters()
            {
                base.InitParameters();
                // Only q, cx and searchType are registered, whereas the library's ListRequest also
                // declares and registers its other query parameters, such as num and start, so
                // this stub cannot send them.
                foreach (var name in new[] { "q", "cx", "searchType" })
                {
                    RequestParameters.Add(name, new Google.Apis.Discovery.Parameter
                    {
                        Name = name,
                        IsRequired = false,
                        ParameterType = "query",
                    });
                }
            }
        }
    }
}

namespace Google.Apis.Customsearch.v1.Data
{
    /// <summary>
    /// The library's Search also carries parts such as searchInformation and queries; this stub
    /// keeps only items, so the rest of the reply is dropped when parsed.
    /// </summary>
    public class Search : IDirectResponseSchema
    {
        [JsonProperty("items")]
        public virtual IList<Result>? Items { get; set; }

        public virtual string? ETag { get; set; }
    }

    public class Result : IDirectResponseSchema
    {
        [JsonProperty("link")]
        public virtual string? Link { get; set; }

        [JsonProperty("title")]
        public virtual string? Title { get; set; }

        [JsonProperty("formattedUrl")]
        public virtual string? FormattedUrl { get; set; }

        [JsonProperty("image")]
        public virtual ImageData? Image { get; set; }

        public virtual string? ETag { get; set; }

        public class ImageData
        {
            [JsonProperty("contextLink")]
            public virtual string? ContextLink { get; set; }
        }
    }
}
