// Stand-in for the product's backend: the site's data (read from data/) and what happens in one run (scans,
// visits, pre-registrations, uploaded files), kept in memory.
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.AspNetCore.StaticFiles;
using OtpNet;
using zalsaRel.Core.AppFlow.Model;
using zalsaRel.SignInApp.WebApi.Dto.Backend.HostSelection;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.LegalDocuments;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.LegalDocuments.LegalDocumentSections;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.LegalDocuments.LegalDocumentSections.Questionnaire;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.LegalDocuments.LegalDocumentSections.Quiz;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.SiteConfiguration;
using zalsaRel.SignInApp.WebApi.Dto.Backend.ReturningVisitorDetails;
using zalsaRel.SignInApp.WebApi.Dto.Backend.VisitorInfo;
using zalsaRel.SignInApp.WebApi.Dto.Constants;

namespace Backend;

// An item with a Link is listed under that name in the entry links.
public record Device(Guid Id, string Name, string Link, string HardwareId, string TotpSecret);
public record Host(int Id, string FullName, string Division, bool IsPinned, string Picture);
// Arrival window in hours from the start of this run.
public record Guest(Guid Id, string Link, double ArrivalFromHours, double ArrivalToHours, int HostId, Dictionary<string, string> FieldsData);
public record Visitor(Guid VisitorId, string Link, int HostId, string Photo, Dictionary<string, string> FieldsData);
public record Session(Guid Id, string Kind, string Link, string TotpSecret, Guid VisitorId);
public record SeedVisit(Guid VisitorId, double SignedInHoursAgo, double? SignedOutHoursAgo, List<Guid> AcceptedDocuments);

public class Visit
{
    public VisitorInfoDto Info { get; init; }
    public DateTime SignedInUtc { get; init; }
    public DateTime? SignedOutUtc { get; set; }
    // Set while the sign-in waits to be finished at a kiosk.
    public Guid? IncompleteId { get; init; }
}

public class Store
{
    private static readonly JsonSerializerOptions DataJson = new(JsonSerializerDefaults.Web)
    {
        Converters = { new JsonStringEnumConverter(), new SectionConverter() }
    };

    private readonly string _dir = Path.Combine(AppContext.BaseDirectory, "data");
    private readonly SiteConfigurationDto _site;
    private readonly List<Visit> _visits;
    // Per device, the TOTP step of the link that was showing when the kiosk QR was last scanned.
    private readonly ConcurrentDictionary<Guid, long> _scannedSteps = new();
    // Per guest or invited visitor, the QR code they arrive with.
    private readonly ConcurrentDictionary<Guid, string> _qrCodes = new();

    public Store()
    {
        var now = DateTime.UtcNow;
        StartedUtc = new DateTime(now.Ticks - now.Ticks % TimeSpan.TicksPerMinute, DateTimeKind.Utc);
        _site = Read<SiteConfigurationDto>("site.json");
        Devices = Read<List<Device>>("devices.json");
        Hosts = Read<List<Host>>("hosts.json");
        Guests = Read<List<Guest>>("guests.json");
        Visitors = Read<List<Visitor>>("visitors.json");
        Sessions = Read<List<Session>>("sessions.json");
        Documents = Read<List<LegalDocumentDto>>("documents.json");
        DeniedEmails = Read<List<string>>("denied-emails.json");

        foreach (var file in Directory.GetFiles(_dir).Where(f => !f.EndsWith(".json")))
        {
            Files[Path.GetFileName(file)] = File.ReadAllBytes(file);
        }

        _visits = Read<List<SeedVisit>>("visits.json").Select(seed =>
        {
            var info = VisitorInfo(Visitors.First(v => v.VisitorId == seed.VisitorId));
            info.AcceptedDocuments = new AcceptedDocumentsDto
            {
                Documents = Documents.Where(d => seed.AcceptedDocuments?.Contains(d.Uid) == true).Select(d => new AcceptedDocumentDto
                {
                    Id = d.Id, Uid = d.Uid, VersionUid = d.VersionUid, Data = []
                }).ToList()
            };
            return new Visit
            {
                Info = info,
                SignedInUtc = StartedUtc.AddHours(-seed.SignedInHoursAgo),
                SignedOutUtc = seed.SignedOutHoursAgo is { } hours ? StartedUtc.AddHours(-hours) : null
            };
        }).ToList();
    }

    public DateTime StartedUtc { get; }
    public bool KioskCompletionRequired { get; } = Environment.GetEnvironmentVariable("BACKEND_KIOSK_COMPLETION") == "1";
    public Guid CustomerId => _site.CustomerId;
    public Guid SiteId => _site.SiteId;
    public List<Device> Devices { get; }
    public List<Host> Hosts { get; }
    public List<Guest> Guests { get; }
    public List<Visitor> Visitors { get; }
    public List<Session> Sessions { get; }
    public List<LegalDocumentDto> Documents { get; }
    public List<string> DeniedEmails { get; }
    // Data files and uploads by id (file name).
    public ConcurrentDictionary<string, byte[]> Files { get; } = new();

    public bool IsSite(Guid customerId, Guid siteId) => customerId == CustomerId && siteId == SiteId;

    public static string ContentType(string fileName) =>
        new FileExtensionContentTypeProvider().TryGetContentType(fileName, out var type) ? type : "application/octet-stream";

    public static string FileUrl(string baseUrl, string fileId) => $"{baseUrl}/api/backend/images/{Uri.EscapeDataString(fileId)}";

    public InitializeAppDto Initialize(string baseUrl, string flow, VisitorInfoDto visitor, Device device = null) => new()
    {
        SiteConfiguration = new SiteConfigurationDto
        {
            CustomerId = _site.CustomerId,
            SiteId = _site.SiteId,
            InternalSiteId = _site.InternalSiteId,
            EndpointUrl = baseUrl + "/",
            General = new GeneralDto
            {
                LogoUrl = _site.General.LogoUrl,
                KioskDevices = Devices.Select(d => new KioskDeviceDto { Id = d.Id, Name = d.Name }).ToList()
            },
            Features = _site.Features,
            Personalization = _site.Personalization
        },
        ScreenFlow = File.ReadAllText(Path.Combine(_dir, "flows", flow + ".json")),
        LegalDocuments = new LegalDocumentsDto { Documents = Documents.Select(d => WithFileUrl(d, baseUrl)).ToList() },
        DeviceId = device?.Id ?? Guid.Empty,
        HardwareId = device?.HardwareId,
        VisitorInfo = visitor,
        // A visitor who comes with a host does not search for one.
        ScreensToSkip = visitor?.VisitInformation?.HostId > 0 ? [nameof(ModelStates.VisitorSearching)] : []
    };

    public VisitorInfoDto VisitorInfo(Dictionary<string, string> fields, int hostId, Guid? visitorId = null, Guid? guestId = null,
        string qrCode = null, byte[] photo = null) => new()
    {
        CustomerId = _site.CustomerId,
        SiteId = _site.SiteId,
        InternalSiteId = _site.InternalSiteId,
        VisitInformation = new VisitInformationDto { HostId = hostId, HostFullName = Hosts.FirstOrDefault(h => h.Id == hostId)?.FullName },
        GeneralInformation = new GeneralInformationDto
        {
            FieldsData = new Dictionary<string, string>(fields ?? []),
            VisitorId = visitorId,
            GuestId = guestId,
            QRCode = qrCode,
            PhotoBitmap = photo
        }
    };

    public VisitorInfoDto VisitorInfo(Visitor visitor, string qrCode = null) =>
        VisitorInfo(visitor.FieldsData, visitor.HostId, visitor.VisitorId, qrCode: qrCode,
            photo: visitor.Photo == null ? null : Files[visitor.Photo]);

    public string QrCodeFor(Guid guestOrVisitorId) => _qrCodes.GetOrAdd(guestOrVisitorId, _ => Convert.ToHexString(RandomNumberGenerator.GetBytes(6)));

    #region TOTP and links

    public static bool CheckTotp(string secret, string code) =>
        !string.IsNullOrEmpty(code) && new Totp(Base32Encoding.ToBytes(secret)).VerifyTotp(code, out _, new VerificationWindow(1, 1));

    private static long Step(DateTime utc) => new DateTimeOffset(utc).ToUnixTimeSeconds() / 30;

    private static string Totp(string secret, long step) =>
        new Totp(Base32Encoding.ToBytes(secret)).ComputeTotp(DateTimeOffset.FromUnixTimeSeconds(step * 30).UtcDateTime);

    /// <summary>
    /// The step of the device's current link: after a scan, the next step (still inside the ±1 window), so the
    /// kiosk shows a code other than the one just scanned.
    /// </summary>
    private long LinkStep(Device device)
    {
        var now = Step(DateTime.UtcNow);
        return _scannedSteps.TryGetValue(device.Id, out var scanned) ? Math.Min(Math.Max(now, scanned + 1), now + 1) : now;
    }

    public void Scan(Device device) => _scannedSteps[device.Id] = LinkStep(device);

    public IEnumerable<(string Flow, string Url)> Links(string baseUrl)
    {
        var customer = $"cuid={CustomerId}";
        foreach (var device in Devices.Where(d => d.Link != null))
            yield return (device.Link, $"{baseUrl}/?{customer}&uid={device.Id}&totp={Totp(device.TotpSecret, LinkStep(device))}");
        foreach (var guest in Guests)
            yield return (guest.Link, $"{baseUrl}/{(guest.Link.StartsWith("PreRegistration") ? "preregistration" : "")}?{customer}&guid={guest.Id}");
        foreach (var session in Sessions)
            yield return (session.Link, $"{baseUrl}/{(session.Kind == "SignOut" ? "signout" : "")}?{customer}&sid={session.Id}&totp={Totp(session.TotpSecret, Step(DateTime.UtcNow))}");
        foreach (var visitor in Visitors.Where(v => v.Link != null))
            yield return (visitor.Link, $"{baseUrl}/preregistration?{customer}&suid={SiteId}&vuid={visitor.VisitorId}");
    }

    #endregion

    #region Visits

    public void AddVisit(Visit visit)
    {
        lock (_visits) _visits.Add(visit);
    }

    /// <summary>
    /// The visitor's latest visit that is signed in and not yet signed out.
    /// </summary>
    public Visit OpenVisit(Guid? visitorId)
    {
        lock (_visits)
            return _visits.LastOrDefault(v => v.Info.GeneralInformation?.VisitorId == visitorId && v.IncompleteId == null && v.SignedOutUtc == null);
    }

    public List<Visit> VisitsByEmail(string email)
    {
        lock (_visits)
            return _visits.Where(v => !string.IsNullOrEmpty(email) && string.Equals(email,
                v.Info.GeneralInformation?.FieldsData?.GetValue("EmailAddress"), StringComparison.OrdinalIgnoreCase)).ToList();
    }

    /// <summary>
    /// The returning visitor as of their latest visit: details, host and photo are prefilled, and the screens
    /// that ask for them are skipped. The site's signable documents not signed in any of the visits are to sign.
    /// </summary>
    public ReturningVisitorDetailsDto ReturningVisitor(Visit visit, List<Visit> visits)
    {
        var general = visit.Info.GeneralInformation ?? new GeneralInformationDto();
        var hostId = visit.Info.VisitInformation?.HostId ?? 0;
        var info = VisitorInfo(general.FieldsData, hostId, general.VisitorId, photo: general.PhotoBitmap);
        info.AcceptedDocuments = visit.Info.AcceptedDocuments;

        var skip = new List<ModelStates> { ModelStates.VisitorDetails, ModelStates.VisitorCheckInForm };
        if (general.FieldsData?.ContainsKey("VisitorType") == true) skip.Add(ModelStates.VisitorTypeSelection);
        if (hostId > 0) skip.Add(ModelStates.VisitorSearching);
        if (general.PhotoBitmap != null) skip.Add(ModelStates.PictureTaking);

        var signed = visits.SelectMany(v => v.Info.AcceptedDocuments?.Documents ?? []).Where(d => d.IsSigned).Select(d => d.Uid);
        var toSign = Documents.Where(d => d.IsSignable).Select(d => d.Uid).Except(signed).ToList();

        return new ReturningVisitorDetailsDto { VisitorInfo = info, ScreensToSkip = skip, DocIdsToSign = toSign };
    }

    #endregion

    public static HostDto ToDto(Host host) => new() { Id = host.Id, FullName = host.FullName, Division = host.Division };

    private static LegalDocumentDto WithFileUrl(LegalDocumentDto d, string baseUrl) => new()
    {
        DocumentType = d.DocumentType, Id = d.Id, Uid = d.Uid, VersionUid = d.VersionUid, IsMandatory = d.IsMandatory,
        IsSignable = d.IsSignable, Header = d.Header, AcceptDeclineRule = d.AcceptDeclineRule, FlowType = d.FlowType,
        ApplicableLanguages = d.ApplicableLanguages, ApplicableVisitorTypes = d.ApplicableVisitorTypes,
        DocumentSections = d.DocumentSections, Instructions = d.Instructions,
        FileUrl = d.FileUrl == null ? null : FileUrl(baseUrl, d.FileUrl)
    };

    private T Read<T>(string file) => JsonSerializer.Deserialize<T>(File.ReadAllText(Path.Combine(_dir, file)), DataJson);
}

/// <summary>
/// Writes each legal-document section with all the members of its own type; reads one by its SectionType.
/// </summary>
public class SectionConverter : JsonConverter<ILegalDocumentSectionDto>
{
    public override ILegalDocumentSectionDto Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        using var json = JsonDocument.ParseValue(ref reader);
        var type = Enum.Parse<LegalDocumentSectionType>(json.RootElement.GetProperty("SectionType").GetString()!) switch
        {
            LegalDocumentSectionType.Header => typeof(HeaderSectionDto),
            LegalDocumentSectionType.Footer => typeof(FooterSectionDto),
            LegalDocumentSectionType.Questionnaire => typeof(QuestionnaireSectionDto),
            LegalDocumentSectionType.Quiz => typeof(QuizSectionDto),
            _ => typeof(ParagraphSectionDto)
        };
        return (ILegalDocumentSectionDto)json.RootElement.Deserialize(type, options);
    }

    public override void Write(Utf8JsonWriter writer, ILegalDocumentSectionDto value, JsonSerializerOptions options) =>
        JsonSerializer.Serialize(writer, value, value.GetType(), options);
}
