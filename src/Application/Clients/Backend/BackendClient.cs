/*
 * Wraps the backend HTTP API used by the sign-in app. Each method takes a new client named
 * "ServerAPI" from the injected factory and builds a relative path with query values or an
 * anonymous JSON body. It then returns the call's task for the caller to await. The initialize
 * methods load an InitializeAppDto for one entry flow, and the validate and complete methods post
 * the visitor data gathered during that flow. The remaining methods cover host lookup, file
 * upload, certificate checks and returning-visitor search, and calls share no state beyond the
 * factory.
 */
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using zalsaRel.SignInApp.WebApi.Dto.Backend.HostSelection;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization;
using zalsaRel.SignInApp.WebApi.Dto.Backend.ServerInteractions;
using zalsaRel.SignInApp.WebApi.Dto.Backend.VisitorInfo;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Immunization;
using zalsaRel.SignInApp.WebApi.Dto.Constants;
using zalsaRel.SignInApp.WebApp.Application.Clients.Backend.Converters;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;
using zalsaRel.SignInApp.WebApp.Application.Extensions;
using zalsaRel.SignInApp.WebApi.Dto.Backend.ReturningVisitorDetails;

namespace zalsaRel.SignInApp.WebApp.Application.Clients.Backend
{
    public class BackendClient : IBackendClient
    {
        /// <summary>
        /// This is the only dependency; clients are created per call rather than held, so the
        /// factory manages the lifetime of the underlying handlers.
        /// </summary>
        private readonly IHttpClientFactory _clientFactory;

        public BackendClient(IHttpClientFactory clientFactory)
        {
            _clientFactory = clientFactory;
        }

        public Task<InitializeAppDto> GetRegularSignInInitialSettingsAsync(Guid customerId, Guid deviceId, string totpCode)
        {
            var client = GetClient();
            // Web defaults give camelCase names and case-insensitive matching, and the options are
            // rebuilt on every call so the legal-document converter is registered for this
            // response.
            var serializeOptions = new JsonSerializerOptions(JsonSerializerDefaults.Web);
            serializeOptions.Converters.Add(new LegalDocumentSectionsConverter());
            // GetFromJsonAsync throws on a non-success status, so any error status from the server
            // reaches the caller as an HttpRequestException.
            return client.GetFromJsonAsync<InitializeAppDto>($"initialize/signin/regular?customerId={customerId}&deviceId={deviceId}&totpCode={totpCode}", serializeOptions);
        }

        public Task<InitializeAppDto> GetTouchlessSignInInitialSettingsAsync(Guid customerId, Guid guestId)
        {
            var client = GetClient();
            var serializeOptions = new JsonSerializerOptions(JsonSerializerDefaults.Web);
            serializeOptions.Converters.Add(new LegalDocumentSectionsConverter());
            return client.GetFromJsonAsync<InitializeAppDto>($"initialize/signin/guest?customerId={customerId}&guestId={guestId}", serializeOptions);
        }

        public Task<InitializeAppDto> GetEmployeeSigninSettingsAsync(Guid customerId, Guid signinSessionId, string totpCode)
        {
            var client = GetClient();
            var serializeOptions = new JsonSerializerOptions(JsonSerializerDefaults.Web);
            serializeOptions.Converters.Add(new LegalDocumentSectionsConverter());
            // The flow type is fixed here rather than taken from a parameter, and string
            // interpolation writes the enum's name, FindHost, into the query.
            var flowType = FlowType.FindHost;
            return client.GetFromJsonAsync<InitializeAppDto>($"initialize/signin/employee?customerId={customerId}&sessionId={signinSessionId}&totpCode={totpCode}&flowType={flowType}", serializeOptions);
        }

        public Task<InitializeAppDto> GetEmployeeSignOutSettingsAsync(Guid customerId, Guid signinSessionId, string totpCode)
        {
            var client = GetClient();
            var serializeOptions = new JsonSerializerOptions(JsonSerializerDefaults.Web);
            serializeOptions.Converters.Add(new LegalDocumentSectionsConverter());
            // This call has the same shape as the employee sign-in call, but it uses the signOut
            // path and the EmployeeSignOut flow type.
            var flowType = FlowType.EmployeeSignOut;
            return client.GetFromJsonAsync<InitializeAppDto>($"initialize/signOut/employee?customerId={customerId}&sessionId={signinSessionId}&totpCode={totpCode}&flowType={flowType}", serializeOptions);
        }

        public Task<InitializeAppDto> GetPreRegistrationInitialSettingsAsync(Guid customerId, Guid guestId)
        {
            var client = GetClient();
            var serializeOptions = new JsonSerializerOptions(JsonSerializerDefaults.Web);
            serializeOptions.Converters.Add(new LegalDocumentSectionsConverter());
            return client.GetFromJsonAsync<InitializeAppDto>($"initialize/preregistration/guest?customerId={customerId}&guestId={guestId}", serializeOptions);
        }

        /// <summary>
        /// Unlike the other initialize calls, this one carries no TOTP, device or session id, only
        /// the customer, site and visitor ids.
        /// </summary>
        public Task<InitializeAppDto> GetEmployeePreRegistrationSettingsAsync(Guid customerId, Guid siteId, Guid visitorId)
        {
            var client = GetClient();
            var serializeOptions = new JsonSerializerOptions(JsonSerializerDefaults.Web);
            serializeOptions.Converters.Add(new LegalDocumentSectionsConverter());
            return client.GetFromJsonAsync<InitializeAppDto>($"initialize/preregistration/employee?customerId={customerId}&siteId={siteId}&visitorId={visitorId}", serializeOptions);
        }

        public Task<ValidateVisitorDto> ValidateVisitorAsync(VisitorInfoDto visitorInfo, ApplicationFlowInfo flowInfo)
        {
            var client = GetClient();
            // flowInfo is read before sending, so it must not be null, and the anonymous type's
            // property names become the JSON field names.
            var dataToPost = new
            {
                visitorInfo = visitorInfo,
                guestId = flowInfo.GuestId,
                flowType = flowInfo.FlowType
            };

            return client.PostDataAsync<object, ValidateVisitorDto>("visitor/validate", dataToPost);
        }

        public Task<string> CompleteSignIn(Consumer consumer, VisitorInfoDto visitorInfo, FlowType flowType, Guid? guestId)
        {
            var client = GetClient();
            // guestId is nullable and is sent exactly as given.
            var dataToPost = new
            {
                flowType = flowType,
                consumer = consumer,
                visitorInfo = visitorInfo,
                guestId = guestId
            };

            return client.PostDataAsync<object, string>("complete/signin", dataToPost);
        }

        public Task CompleteSignOut(VisitorInfoDto visitorInfo)
        {
            var client = GetClient();
            // The visitor data is sent under the name sessionInfo, not visitorInfo as in the other
            // completion calls.
            var dataToPost = new
            {
                sessionInfo = visitorInfo
            };

            return client.PostDataAsync<object, object>("complete/signout", dataToPost);
        }

        public async Task CompletePreRegistration(VisitorInfoDto visitorInfo, ApplicationFlowInfo flowInfo)
        {
            var client = GetClient();
            var dataToPost = new
            {
                flowType = flowInfo.FlowType,
                visitorInfo = visitorInfo,
                guestId = flowInfo.GuestId,
            };

            // PostAsJsonAsync does not throw on an error status, so a rejection is turned into an
            // exception here.
            (await client.PostAsJsonAsync("complete/preregistration", dataToPost)).EnsureSuccessStatusCode();
        }

        public Task ScanQrCodeAsync(Guid customerId, Guid siteId, Guid? deviceId)
        {
            var postBody = new
            {
                deviceId = deviceId,
                siteId = siteId,
                customerId = customerId
            };
            // The response status does not affect how this task completes.
            return GetClient().PostAsJsonAsync("qrcode/scan", postBody);
        }

        public Task<HostsDto> GetPinnedHostsAsync(Guid customerId, Guid siteId)
        {
            // This call uses the default JSON options, so no custom converter is applied to the
            // host list.
            return GetClient().GetFromJsonAsync<HostsDto>($"hostselection/pinned?customerId={customerId}&siteId={siteId}");
        }

        public Task<HostsDto> SearchHostsAsync(Guid customerId, Guid siteId, string searchText, bool isFullMatchSearch, CancellationToken token)
        {
            var client = GetClient();
            // Building the query through a parsed empty collection lets its ToString URL-encode
            // each value; for searchText "Ann Lee" and false, the query ends with
            // searchText=Ann+Lee&isFullMatchSearch=False.
            var queryStrings = HttpUtility.ParseQueryString(string.Empty);
            queryStrings.Add("customerId", customerId.ToString());
            queryStrings.Add("siteId", siteId.ToString());
            // A null or empty search text is left out of the query entirely rather than sent as an
            // empty value.
            if (!string.IsNullOrEmpty(searchText))
            {
                queryStrings.Add("searchText", searchText);
            }
            queryStrings.Add("isFullMatchSearch", isFullMatchSearch.ToString());
            var queryParam = queryStrings.ToString();
            var serializeOptions = new JsonSerializerOptions(JsonSerializerDefaults.Web);
            // The token cancels both the request and the JSON read, and a cancellation surfaces as
            // an exception from the returned task.
            return client.GetFromJsonAsync<HostsDto>("hostselection/search?" + queryParam, serializeOptions, token);
        }

        public async Task<string> UploadFileAsync(Guid customerId, Guid siteId, byte[] file, string fileName)
        {
            var client = GetClient();

            var fileContent = new ByteArrayContent(file);

            // The multipart part is named files and carries fileName as its file name.
            var form = new MultipartFormDataContent
            {
                { fileContent, "files", fileName }
            };

            // This endpoint takes the site id under the key siteUid, unlike the siteId key used by
            // the other calls.
            var requestResult = await client.PostAsync($"fileuploader/save?customerId={customerId}&siteUid={siteId}", form);

            // Throws on an error status; otherwise the raw response body is the file's reference.
            requestResult.EnsureSuccessStatusCode();
            return await requestResult.Content.ReadAsStringAsync();
        }

		public async Task<ImmunizationCertificateDto> ValidateCovidCertificate(byte[] file, string fileName)
        {
            var client = GetClient();

            var fileContent = new ByteArrayContent(file);

            var form = new MultipartFormDataContent
            {
                { fileContent, "files", fileName }
            };
            // This uses the same multipart shape as UploadFileAsync, but the success body is
            // parsed as JSON into the certificate result.
            var requestResult = await client.PostAsync("immunization/validatecertificate", form);
            requestResult.EnsureSuccessStatusCode();

            return await requestResult.Content.ReadFromJsonAsync<ImmunizationCertificateDto>();
        }

        public Task<ReturningVisitorDetailsDto> SearchVisitor(Guid customerId, int siteId, string email)
        {
            // The email is URL-encoded so characters such as + or & reach the server intact, and
            // the int site id is sent as internalSiteId.
            return GetClient().GetFromJsonAsync<ReturningVisitorDetailsDto>($"visitor/search?email={HttpUtility.UrlEncode(email)}&customerId={customerId}&internalSiteId={siteId}");
        }

        /// <summary>
        /// Every request goes through this named client, so its registration decides the base
        /// address that the relative paths above resolve against, as well as any default headers or
        /// handlers.
        /// </summary>
        private HttpClient GetClient()
        {
            return _clientFactory.CreateClient("ServerAPI");
        }
    }
}
