// Stand-in for the product's backend: the API under /api/backend/ that the app calls, the entry links (as a
// kiosk screen or an invitation e-mail would show them) and the host that serves the built app.
using Backend;
using StbImageSharp;
using ZXing;
using zalsaRel.SignInApp.WebApi.Dto.Backend;
using zalsaRel.SignInApp.WebApi.Dto.Backend.HostSelection;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Immunization;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization;
using zalsaRel.SignInApp.WebApi.Dto.Backend.ServerInteractions;
using zalsaRel.SignInApp.WebApi.Dto.Backend.VisitorInfo;
using zalsaRel.SignInApp.WebApi.Dto.Constants;

var builder = WebApplication.CreateBuilder(args);
// The app's files are served from its build output in any environment, not only in Development.
builder.WebHost.UseStaticWebAssets();
builder.Services.ConfigureHttpJsonOptions(options => options.SerializerOptions.Converters.Add(new SectionConverter()));
builder.Services.AddSingleton<Store>();

var app = builder.Build();
var store = app.Services.GetRequiredService<Store>();

app.UseBlazorFrameworkFiles();
app.UseStaticFiles();

var api = app.MapGroup("/api/backend");

#region Initialization

var init = api.MapGroup("/initialize");

init.MapGet("/signin/regular", (HttpRequest request, Guid customerId, Guid deviceId, string totpCode) =>
{
    var device = store.Devices.FirstOrDefault(d => d.Id == deviceId);
    if (customerId != store.CustomerId || device == null) return Error(OperationErrorCode.InvalidIncompleteSession);
    if (!Store.CheckTotp(device.TotpSecret, totpCode)) return Error(OperationErrorCode.InvalidTotp);

    return store.Initialize(BaseUrl(request), "RegularSignIn", null, device);
});

init.MapGet("/signin/guest", (HttpRequest request, Guid customerId, Guid guestId) =>
{
    var guest = store.Guests.FirstOrDefault(g => g.Id == guestId);
    if (customerId != store.CustomerId || guest == null) return Error(OperationErrorCode.InvalidIncompleteSession);

    var now = DateTime.UtcNow;
    var arrivalFrom = store.StartedUtc.AddHours(guest.ArrivalFromHours);
    if (now < arrivalFrom || now > store.StartedUtc.AddHours(guest.ArrivalToHours))
    {
        var error = Error(OperationErrorCode.SignInStartFromUtcTooEarlyOrLate);
        error.ErrorMetadata = new() { ["SignInStartFromUtc"] = arrivalFrom.ToString("yyyy-MM-ddTHH:mm:ssZ") };
        // A guest who is late gets no message id, so the app shows its general wrong-start-time message.
        if (now < arrivalFrom)
        {
            error.ErrorMetadata["ErrorMessageId"] = arrivalFrom - now > TimeSpan.FromDays(1)
                ? "event_guest_arrived_too_early_message"
                : "event_guest_arrived_early_message";
        }
        return error;
    }

    return store.Initialize(BaseUrl(request), "TouchlessSignIn", store.VisitorInfo(guest.FieldsData, guest.HostId, guestId: guest.Id));
});

init.MapGet("/preregistration/guest", (HttpRequest request, Guid customerId, Guid guestId) =>
{
    var guest = store.Guests.FirstOrDefault(g => g.Id == guestId);
    if (customerId != store.CustomerId || guest == null) return Error(OperationErrorCode.InvalidIncompleteSession);

    return store.Initialize(BaseUrl(request), "PreRegistration",
        store.VisitorInfo(guest.FieldsData, guest.HostId, guestId: guest.Id, qrCode: store.QrCodeFor(guest.Id)));
});

init.MapGet("/preregistration/employee", (HttpRequest request, Guid customerId, Guid siteId, Guid visitorId) =>
{
    var visitor = store.Visitors.FirstOrDefault(v => v.VisitorId == visitorId);
    if (!store.IsSite(customerId, siteId) || visitor == null) return Error(OperationErrorCode.InvalidIncompleteSession);

    return store.Initialize(BaseUrl(request), "EmployeePreRegistration", store.VisitorInfo(visitor, store.QrCodeFor(visitor.VisitorId)));
});

init.MapGet("/signin/employee", (HttpRequest request, Guid customerId, Guid sessionId, string totpCode) =>
    EmployeeSession(request, customerId, sessionId, totpCode, "SignIn"));

init.MapGet("/signOut/employee", (HttpRequest request, Guid customerId, Guid sessionId, string totpCode) =>
    EmployeeSession(request, customerId, sessionId, totpCode, "SignOut"));

// A sign-in session prefills the expected visitor; a sign-out session shows the visitor's open visit.
InitializeAppDto EmployeeSession(HttpRequest request, Guid customerId, Guid sessionId, string totpCode, string kind)
{
    var session = store.Sessions.FirstOrDefault(s => s.Id == sessionId && s.Kind == kind);
    if (customerId != store.CustomerId || session == null) return Error(OperationErrorCode.InvalidIncompleteSession);
    if (!Store.CheckTotp(session.TotpSecret, totpCode)) return Error(OperationErrorCode.InvalidTotp);

    var visitor = store.Visitors.First(v => v.VisitorId == session.VisitorId);
    if (kind == "SignIn") return store.Initialize(BaseUrl(request), "EmployeeSignIn", store.VisitorInfo(visitor));

    var visit = store.OpenVisit(visitor.VisitorId);
    if (visit == null) return Error(OperationErrorCode.InvalidIncompleteSession);
    var general = visit.Info.GeneralInformation;
    return store.Initialize(BaseUrl(request), "EmployeeSignOut",
        store.VisitorInfo(general.FieldsData, visit.Info.VisitInformation?.HostId ?? 0, general.VisitorId, photo: general.PhotoBitmap));
}

api.MapPost("/qrcode/scan", (ScanRequest scan) =>
{
    var device = store.Devices.FirstOrDefault(d => d.Id == scan.DeviceId);
    if (!store.IsSite(scan.CustomerId, scan.SiteId) || device == null) return Results.NotFound();

    store.Scan(device);
    return Results.Ok();
});

#endregion

#region Hosts, files and images

api.MapGet("/hostselection/pinned", (Guid customerId, Guid siteId) => store.IsSite(customerId, siteId)
    ? Results.Json(new HostsDto { Hosts = store.Hosts.Where(h => h.IsPinned).Select(Store.ToDto).ToList() })
    : Results.NotFound());

// Every word of the search text must be found in the host's name: as a whole word of the name when
// isFullMatchSearch, else anywhere in it. Case is ignored.
api.MapGet("/hostselection/search", (Guid customerId, Guid siteId, string searchText, bool isFullMatchSearch) =>
{
    if (!store.IsSite(customerId, siteId)) return Results.NotFound();

    var words = (searchText ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
    var hosts = store.Hosts.Where(h => words.All(word => isFullMatchSearch
        ? h.FullName.Split(' ').Contains(word, StringComparer.OrdinalIgnoreCase)
        : h.FullName.Contains(word, StringComparison.OrdinalIgnoreCase)));
    return Results.Json(new HostsDto { Hosts = hosts.Select(Store.ToDto).ToList() });
});

api.MapGet("/images/host", (Guid customerId, Guid siteId, int hostId) =>
{
    var picture = store.Hosts.FirstOrDefault(h => h.Id == hostId)?.Picture;
    return store.IsSite(customerId, siteId) && picture != null ? ImageFile(picture) : Results.NotFound();
});

api.MapGet("/images/{id}", (string id) => ImageFile(id));

// Only files this backend serves itself (its images/{id} URLs) are fetched.
api.MapGet("/fileproxy", (HttpRequest request, string url) =>
{
    var prefix = BaseUrl(request) + "/api/backend/images/";
    return url != null && url.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)
        ? ImageFile(Uri.UnescapeDataString(url[prefix.Length..]))
        : Results.BadRequest();
});

api.MapPost("/fileuploader/save", async (HttpRequest request, Guid customerId, Guid siteUid) =>
{
    var file = (await request.ReadFormAsync()).Files.GetFile("files");
    if (!store.IsSite(customerId, siteUid) || file == null) return Results.BadRequest();

    var id = $"{Guid.NewGuid():N}{Path.GetExtension(file.FileName).ToLowerInvariant()}";
    using var bytes = new MemoryStream();
    await file.CopyToAsync(bytes);
    store.Files[id] = bytes.ToArray();
    return Results.Text(Store.FileUrl(BaseUrl(request), id));
});

// A certificate is an EU-style "HC1:" payload in the QR code of the uploaded picture.
api.MapPost("/immunization/validatecertificate", async (HttpRequest request) =>
{
    var file = (await request.ReadFormAsync()).Files.GetFile("files");
    if (file == null) return Results.BadRequest();

    using var bytes = new MemoryStream();
    await file.CopyToAsync(bytes);
    var qrCode = ReadQrCode(bytes.ToArray());
    return Results.Json(new ImmunizationCertificateDto
    {
        CertificateStatus = qrCode?.StartsWith("HC1:") == true ? VerificationStatus.Verified : VerificationStatus.QrCodeNotValid,
        QrCode = qrCode
    });
});

#endregion

#region Visitors

api.MapGet("/visitor/search", (string email, Guid customerId, int internalSiteId) =>
{
    var visits = store.VisitsByEmail(email);
    var visit = visits.MaxBy(v => v.SignedInUtc);
    // An unknown visitor is the JSON null (Results.Json would write no body for it).
    return customerId == store.CustomerId && visit != null
        ? Results.Json(store.ReturningVisitor(visit, visits))
        : Results.Text("null", "application/json");
});

api.MapPost("/visitor/validate", (ValidateRequest validate) =>
{
    var email = validate.VisitorInfo?.GeneralInformation?.FieldsData?.GetValue("EmailAddress");
    var denied = store.DeniedEmails.Contains(email, StringComparer.OrdinalIgnoreCase);
    return new ValidateVisitorDto
    {
        IsValid = !denied,
        Message = denied ? "visitor_validation_denied_message" : null,
        DocumentIdsToSkip = store.VisitsByEmail(email)
            .SelectMany(v => v.Info.AcceptedDocuments?.Documents ?? []).Select(d => d.Uid).Distinct().ToList()
    };
});

#endregion

#region Completion

// Answers "" when the visitor is signed in, or the incomplete sign-in's id when it must be finished at a kiosk.
api.MapPost("/complete/signin", (CompleteSignInRequest complete) =>
{
    if (complete.VisitorInfo == null) return Results.BadRequest();

    var info = complete.VisitorInfo;
    info.GeneralInformation ??= new GeneralInformationDto();
    info.GeneralInformation.VisitorId ??= Guid.NewGuid();
    var incompleteId = store.KioskCompletionRequired && complete.Consumer != Consumer.Kiosk ? Guid.NewGuid() : (Guid?)null;
    store.AddVisit(new Visit { Info = info, SignedInUtc = DateTime.UtcNow, IncompleteId = incompleteId });
    return Results.Json(incompleteId?.ToString() ?? "");
});

api.MapPost("/complete/signout", (CompleteSignOutRequest complete) =>
{
    var visit = store.OpenVisit(complete.SessionInfo?.GeneralInformation?.VisitorId);
    if (visit == null) return Results.NotFound();

    visit.SignedOutUtc = DateTime.UtcNow;
    return Results.Json(new { });
});

// The guest (or invited visitor) keeps the QR code they were given when the pre-registration started.
api.MapPost("/complete/preregistration", (CompletePreRegistrationRequest complete) =>
{
    var id = complete.GuestId ?? complete.VisitorInfo?.GeneralInformation?.GuestId ?? complete.VisitorInfo?.GeneralInformation?.VisitorId;
    if (id == null) return Results.BadRequest();

    return Results.Json(store.QrCodeFor(id.Value));
});

#endregion

app.MapGet("/links", (HttpRequest request) => store.Links(BaseUrl(request)).Select(link => new { flow = link.Flow, url = link.Url }));

app.MapFallbackToFile("index.html");

app.Lifetime.ApplicationStarted.Register(() =>
{
    foreach (var (flow, url) in store.Links(app.Urls.First().TrimEnd('/')))
    {
        Console.WriteLine($"{flow}: {url}");
    }
});

app.Run();

static string BaseUrl(HttpRequest request) => $"{request.Scheme}://{request.Host}";

static InitializeAppDto Error(OperationErrorCode code) => new() { ErrorCode = code };

IResult ImageFile(string id) => store.Files.TryGetValue(id, out var bytes)
    ? Results.File(bytes, Store.ContentType(id), enableRangeProcessing: true)
    : Results.NotFound();

static string ReadQrCode(byte[] picture)
{
    try
    {
        var image = ImageResult.FromMemory(picture, ColorComponents.RedGreenBlueAlpha);
        var source = new RGBLuminanceSource(image.Data, image.Width, image.Height, RGBLuminanceSource.BitmapFormat.RGBA32);
        var reader = new BarcodeReaderGeneric { Options = { TryHarder = true, PossibleFormats = [BarcodeFormat.QR_CODE] } };
        return reader.Decode(source)?.Text;
    }
    catch (Exception)
    {
        // Not a PNG or JPEG picture.
        return null;
    }
}

record ScanRequest(Guid? DeviceId, Guid SiteId, Guid CustomerId);
record ValidateRequest(VisitorInfoDto VisitorInfo, Guid? GuestId, FlowType FlowType);
record CompleteSignInRequest(FlowType FlowType, Consumer Consumer, VisitorInfoDto VisitorInfo, Guid? GuestId);
record CompleteSignOutRequest(VisitorInfoDto SessionInfo);
record CompletePreRegistrationRequest(FlowType FlowType, VisitorInfoDto VisitorInfo, Guid? GuestId);
