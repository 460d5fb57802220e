/*
 * The one piece every client sends through. It builds the URL under BaseUrl/1.3/ with the query
 * parameters (the API reads nothing from a body), adds the Authorization, Accept and Page headers,
 * throws ClickBankApiException for any status that is not 2xx, and reads the reply leniently: a
 * single wrapper key around the data is taken off, a list that arrives as one object becomes a
 * list of one, numbers and booleans written as strings are accepted, and unknown fields are
 * ignored.
 */
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Welviria.OpenClickBank
{
    internal class ClickBankHttp
    {
        private readonly HttpClient http;
        private readonly OpenClickBankConfig config;

        internal static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            ContractResolver = new LenientContractResolver(),
            Converters = { new StringEnumConverter() },
            MissingMemberHandling = MissingMemberHandling.Ignore,
            Error = (sender, args) => args.ErrorContext.Handled = true,
        };

        public ClickBankHttp(OpenClickBankConfig config, HttpClient http)
        {
            this.config = config;
            this.http = http;
        }

        public async Task<(int Status, string Body)> SendAsync(HttpMethod method, string path, Query query, int? page, CancellationToken cancellationToken, string accept = "application/json")
        {
            using var request = new HttpRequestMessage(method, config.BaseUrl.TrimEnd('/') + "/1.3/" + path + query);
            request.Headers.TryAddWithoutValidation("Authorization",
                string.IsNullOrEmpty(config.DeveloperKey) ? config.ApiKey : config.DeveloperKey + ":" + config.ApiKey);
            request.Headers.TryAddWithoutValidation("Accept", accept);
            if (page != null)
            {
                request.Headers.TryAddWithoutValidation("Page", page.Value.ToString(CultureInfo.InvariantCulture));
            }
            if (method == HttpMethod.Post || method == HttpMethod.Put)
            {
                request.Content = new ByteArrayContent(Array.Empty<byte>());
            }

            using var response = await http.SendAsync(request, cancellationToken).ConfigureAwait(false);
            string body = await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
            {
                var headers = response.Headers.Concat(response.Content.Headers).ToDictionary(h => h.Key, h => h.Value);
                throw new ClickBankApiException($"{method} {path} failed", (int)response.StatusCode, body, headers);
            }
            return ((int)response.StatusCode, body);
        }

        public async Task<T> GetAsync<T>(HttpMethod method, string path, Query query, CancellationToken cancellationToken)
        {
            var reply = await SendAsync(method, path, query, null, cancellationToken).ConfigureAwait(false);
            return Read<T>(reply.Body, reply.Status);
        }

        public async Task<ClickBankResponse<T>> GetPageAsync<T>(string path, Query query, int? page, CancellationToken cancellationToken)
        {
            var reply = await SendAsync(HttpMethod.Get, path, query, page, cancellationToken).ConfigureAwait(false);
            return new ClickBankResponse<T> { Data = Read<T>(reply.Body, reply.Status), StatusCode = reply.Status, Page = page ?? 1 };
        }

        /// <summary>
        /// A count arrives as a bare number or as an object around one; the first number found is
        /// taken.
        /// </summary>
        public async Task<int> CountAsync(string path, Query query, CancellationToken cancellationToken, string field = null)
        {
            var reply = await SendAsync(HttpMethod.Get, path, query, null, cancellationToken).ConfigureAwait(false);
            JToken token = Parse(reply.Body, reply.Status);
            IEnumerable<JToken> numbers = field == null
                ? new[] { token }.Concat(token.SelectTokens("$..*")).Where(t => t is JValue)
                : token.SelectTokens("$.." + field);
            foreach (var number in numbers)
            {
                if (decimal.TryParse(number.ToString(), NumberStyles.Number, CultureInfo.InvariantCulture, out var value))
                {
                    return (int)value;
                }
            }
            throw new ClickBankApiException($"GET {path} returned no count", reply.Status, reply.Body);
        }

        internal static T Read<T>(string body, int status)
        {
            if (string.IsNullOrWhiteSpace(body))
            {
                return default;
            }
            return Unwrap(Parse(body, status), typeof(T)).ToObject<T>(JsonSerializer.Create(JsonSettings));
        }

        private static JToken Parse(string body, int status)
        {
            try
            {
                return JsonConvert.DeserializeObject<JToken>(body, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
            }
            catch (JsonException ex)
            {
                throw new ClickBankApiException("The reply is not JSON", status, body, null, ex);
            }
        }

        /// <summary>
        /// Takes off wrapper objects of one key around an object or array that the type has no
        /// property for, so {"product":{…}} reads as a Product; a list type takes a lone object as
        /// a list of one.
        /// </summary>
        private static JToken Unwrap(JToken token, Type type)
        {
            bool isList = typeof(System.Collections.IEnumerable).IsAssignableFrom(type) && type != typeof(string);
            while (token is JObject obj && obj.Count == 1 && token.First is JProperty property && property.Value is JContainer
                && (isList || type.GetProperty(property.Name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase) == null))
            {
                token = property.Value;
            }
            return isList && token is JObject ? new JArray(token) : token;
        }

        /// <summary>The wire value of a query argument; EnumMember values for enums.</summary>
        internal static string Format(object value)
        {
            switch (value)
            {
                case Enum e:
                    var member = e.GetType().GetField(e.ToString())?.GetCustomAttribute<EnumMemberAttribute>();
                    return member?.Value ?? e.ToString();
                case DateOnly date:
                    return date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                case bool b:
                    return b ? "true" : "false";
                case IFormattable formattable:
                    return formattable.ToString(null, CultureInfo.InvariantCulture);
                default:
                    return value.ToString();
            }
        }

        /// <summary>
        /// Query parameters in the order they are added; nulls are left out and a sequence repeats
        /// its key once for each value.
        /// </summary>
        internal class Query
        {
            private readonly List<string> parts = new();

            public Query Add(string name, object value)
            {
                if (value is System.Collections.IEnumerable values && value is not string)
                {
                    foreach (var item in values)
                    {
                        Add(name, item);
                    }
                }
                else if (value != null)
                {
                    parts.Add(Uri.EscapeDataString(name) + "=" + Uri.EscapeDataString(Format(value)));
                }
                return this;
            }

            public override string ToString() => parts.Count == 0 ? string.Empty : "?" + string.Join("&", parts);
        }

        private class LenientContractResolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                var type = property.PropertyType;
                if (type != null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                {
                    property.Converter = new SingleOrArrayConverter();
                }
                return property;
            }
        }

        private class SingleOrArrayConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => true;

            public override bool CanWrite => false;

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                var token = JToken.Load(reader);
                if (token.Type == JTokenType.Null)
                {
                    return null;
                }
                token = Unwrap(token, objectType);
                return (token is JArray ? token : new JArray(token)).ToObject(objectType, serializer);
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();
        }
    }
}
