using System.Net;

namespace SignInApp.Tests;

// The backend's HTTP side for the app's own BackendClient: every request gets Status and Body, and
// the file each upload sends is kept.
public sealed class BackendHttp : HttpMessageHandler, IHttpClientFactory
{
    public HttpStatusCode Status { get; set; } = HttpStatusCode.OK;
    public string Body { get; set; } = "";
    public List<byte[]> Files { get; } = new();

    public HttpClient CreateClient(string name) => new(this, false) { BaseAddress = new Uri("http://backend/api/backend/") };

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken token)
    {
        if (request.Content is MultipartFormDataContent form) Files.Add(await form.Single().ReadAsByteArrayAsync(token));
        return new HttpResponseMessage(Status) { Content = new StringContent(Body) };
    }
}
