/*
 * Posts a request object as UTF-8 JSON and deserializes the JSON reply into the response type. The
 * request is written with default serializer options, while the reply is read with
 * case-insensitive property names and an optional extra converter.
 */
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace zalsaRel.SignInApp.WebApp.Application.Extensions
{
    public static class HttpClientExtensions
    {
        public static async Task<TResponse> PostDataAsync<TRequest, TResponse>(this HttpClient client, string url, TRequest request,
           JsonConverter converter = default)
        {
            var jsonRequest = new StringContent(JsonSerializer.Serialize(request), Encoding.UTF8, HttpContentMediaTypes.Json);

            var responseMessage = await client.PostAsync(url, jsonRequest);
            // A non-success status throws HttpRequestException here, so the body of a failed call
            // is never read or parsed.
            responseMessage.EnsureSuccessStatusCode();

            var content = await responseMessage.Content.ReadAsStringAsync();

            var options = CreateOptions(converter);
            return JsonSerializer.Deserialize<TResponse>(content, options);
        }

        /// <summary>
        /// Builds fresh options on every call; a null converter leaves only the built-in
        /// converters.
        /// </summary>
        private static JsonSerializerOptions CreateOptions(JsonConverter converter)
        {
            var options = new JsonSerializerOptions
            {
                PropertyNameCaseInsensitive = true
            };

            if (converter is not null)
            {
                options.Converters.Add(converter);
            }

            return options;
        }

        public static class HttpContentMediaTypes
        {
            public const string Json = "application/json";
        }
    }
}
