/*
 * Checks how InitialDataService reads a sign-in address. The tests cover which flow it picks from
 * the path and query, which IBackendClient settings call it makes with which ids, and how backend
 * error codes become message texts. Backend records the settings call as text and hands back one
 * shared InitializeAppDto, and every other member throws NotSupportedException. Labels returns
 * each label id followed by two placeholders, so a formatted message shows its id and both
 * arguments. Addresses and expected calls are written with capital letters, which Expand replaces
 * with fixed Guids.
 */
using System.Text.RegularExpressions;
using Microsoft.Extensions.Localization;
using zalsaRel.SignInApp.WebApi.Dto.Backend;
using zalsaRel.SignInApp.WebApi.Dto.Backend.HostSelection;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Immunization;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization;
using zalsaRel.SignInApp.WebApi.Dto.Backend.ReturningVisitorDetails;
using zalsaRel.SignInApp.WebApi.Dto.Backend.ServerInteractions;
using zalsaRel.SignInApp.WebApi.Dto.Backend.VisitorInfo;
using zalsaRel.SignInApp.WebApi.Dto.Constants;
using zalsaRel.SignInApp.WebApp.Application.Clients.Backend;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Services.InitialData;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;
using Xunit;

namespace SignInApp.Tests.Application;

public class InitialDataTests
{
    private sealed class Backend : IBackendClient
    {
        /// <summary>
        /// Null until a settings method runs; a later call overwrites it.
        /// </summary>
        public string Call { get; private set; }
        /// <summary>
        /// One object for every settings method. Tests can check it with Assert.Same, and can set
        /// error fields on it before the call.
        /// </summary>
        public InitializeAppDto Result { get; } = new();

        private Task<InitializeAppDto> Record(string call)
        {
            Call = call;
            return Task.FromResult(Result);
        }

        public Task<InitializeAppDto> GetRegularSignInInitialSettingsAsync(Guid c, Guid d, string t) => Record($"regular {c} {d} {t}");
        public Task<InitializeAppDto> GetTouchlessSignInInitialSettingsAsync(Guid c, Guid g) => Record($"touchless {c} {g}");
        public Task<InitializeAppDto> GetEmployeeSigninSettingsAsync(Guid c, Guid s, string t) => Record($"employee {c} {s} {t}");
        public Task<InitializeAppDto> GetEmployeeSignOutSettingsAsync(Guid c, Guid s, string t) => Record($"signout {c} {s} {t}");
        public Task<InitializeAppDto> GetPreRegistrationInitialSettingsAsync(Guid c, Guid g) => Record($"prereg {c} {g}");
        public Task<InitializeAppDto> GetEmployeePreRegistrationSettingsAsync(Guid c, Guid s, Guid v) => Record($"employeeprereg {c} {s} {v}");
        public Task<ValidateVisitorDto> ValidateVisitorAsync(VisitorInfoDto v, ApplicationFlowInfo f) => throw new NotSupportedException();
        public Task<string> CompleteSignIn(Consumer c, VisitorInfoDto v, FlowType f, Guid? g) => throw new NotSupportedException();
        public Task CompleteSignOut(VisitorInfoDto v) => throw new NotSupportedException();
        public Task CompletePreRegistration(VisitorInfoDto v, ApplicationFlowInfo f) => throw new NotSupportedException();
        public Task ScanQrCodeAsync(Guid c, Guid s, Guid? d) => throw new NotSupportedException();
        public Task<HostsDto> GetPinnedHostsAsync(Guid c, Guid s) => throw new NotSupportedException();
        public Task<HostsDto> SearchHostsAsync(Guid c, Guid s, string t, bool f, CancellationToken k) => throw new NotSupportedException();
        public Task<string> UploadFileAsync(Guid c, Guid s, byte[] f, string n) => throw new NotSupportedException();
        public Task<ImmunizationCertificateDto> ValidateCovidCertificate(byte[] f, string n) => throw new NotSupportedException();
        public Task<ReturningVisitorDetailsDto> SearchVisitor(Guid c, int s, string e) => throw new NotSupportedException();
    }

    // Shows the label id and where its two arguments go.
    private sealed class Labels : IStringLocalizer
    {
        public LocalizedString this[string name] => new(name, name + " {0} {1}");
        public LocalizedString this[string name, params object[] arguments] => throw new NotSupportedException();
        public IEnumerable<LocalizedString> GetAllStrings(bool includeParentCultures) => throw new NotSupportedException();
    }

    // Each capital stands for its own id in the addresses and expected calls.
    private static Guid Id(char key) => new(new string((char)('1' + "CDSGVU".IndexOf(key)), 32));

    /// <summary>
    /// Each capital in the set becomes its own digit repeated 32 times, from C as 1 to U as 6. For
    /// example, "uid=D" becomes uid=22222222-2222-2222-2222-222222222222. Capitals outside the set,
    /// such as those in "app/PreRegistration", stay as they are.
    /// </summary>
    private static string Expand(string text) => Regex.Replace(text, "[CDSGVU]", m => Id(m.Value[0]).ToString());

    /// <summary>
    /// Returns the service's four-part result unchanged, so tests can deconstruct it or compare it
    /// whole.
    /// </summary>
    private static Task<(InitializeAppDto data, Consumer consumer, string error, ApplicationFlowInfo flowInfo)> Get(Backend backend, string address) =>
        new InitialDataService(backend, new Labels()).GetInitialData(new Uri("https://app.test/" + Expand(address)));

    [Theory]
    [InlineData("?cuid=C&uid=D&totp=7", "regular C D 7", FlowType.RegularSignInFlow, 'D')]
    [InlineData("?cuid=C&uid=D&sid=S&guid=G&totp=7", "regular C D 7", FlowType.RegularSignInFlow, 'D')]
    [InlineData("?cuid=C&sid=S&guid=G&totp=7", "touchless C G", FlowType.TouchlessSignIn, 'G')]
    [InlineData("?cuid=C&sid=S&totp=7", "employee C S 7", FlowType.EmployeeSignIn, 'S')]
    [InlineData("signout?cuid=C&uid=D&sid=S&totp=7", "signout C S 7", FlowType.EmployeeSignOut, 'S')]
    [InlineData("preregistration?cuid=C&guid=G&suid=U&vuid=V", "prereg C G", FlowType.PreRegistration, 'G')]
    [InlineData("app/PreRegistration?cuid=C&uid=D&totp=7&suid=U&vuid=V", "employeeprereg C U V", FlowType.VisitorPreRegistration, 'V')]
    public async Task TheFirstMatchingFlow_LoadsItsSettings(string address, string call, FlowType flow, char token)
    {
        var backend = new Backend();
        // The second row adds sid and guid to the first and still expects the regular call, so uid
        // outranks them. Guid without uid selects touchless, and sid alone selects employee
        // sign-in.
        var (data, _, error, flowInfo) = await Get(backend, address);

        // The touchless and preregistration calls pass no totp, and the signout call passes the
        // sid rather than the uid.
        Assert.Equal(Expand(call), backend.Call);
        Assert.Same(backend.Result, data);
        Assert.Null(error);
        Assert.Equal((flow, Id(token)), (flowInfo.FlowType, flowInfo.TokenId));
        // The token id is the Guid of the row's last column. GuestId is expected to hold the same
        // Guid only for TouchlessSignIn and PreRegistration, and to be null otherwise.
        Assert.Equal(flow is FlowType.TouchlessSignIn or FlowType.PreRegistration ? Id(token) : null, flowInfo.GuestId);
    }

    [Theory]
    [InlineData("?cuid=C&uid=D&consumer=kiOsK", Consumer.Kiosk)]
    [InlineData("?cuid=not-a-guid&uid=D&totp=7", Consumer.Browser)]
    [InlineData("preregistration?cuid=C&uid=D&totp=7&consumer=robot", Consumer.Browser)]
    public async Task NoMatchingFlow_IsAnUnknownError_WithTheConsumerStillRead(string address, Consumer consumer)
    {
        // None of these addresses fits a flow: the first has no totp, the second has a cuid that
        // is not a Guid, and the third, on the preregistration path, has no guid. The consumer is
        // still read, regardless of case, and a missing or unknown value such as "robot" gives
        // Browser.
        var backend = new Backend();

        // The error is expected as the bare label id, without the placeholders Labels appends.
        // Data and flow info are both null, and no backend call is recorded.
        Assert.Equal((null, consumer, "displaymessages_UnknownError", null), await Get(backend, address));
        Assert.Null(backend.Call);
    }

    /// <summary>
    /// A fixed UTC start time that rows pass when the metadata should carry SignInStartFromUtc.
    /// </summary>
    private const string Start = "2030-03-05T14:05:00Z";

    [Theory]
    [InlineData(OperationErrorCode.InvalidTotp, Start, "event_guest_arrived_early_message", "displaymessages_InvalidTotpCode")]
    [InlineData(OperationErrorCode.InvalidIncompleteSession, null, null, "dialog_qrcode_notfound")]
    [InlineData(OperationErrorCode.SignInStartFromUtcTooEarlyOrLate, null, null, "displaymessages_UnknownError")]
    [InlineData(OperationErrorCode.SignInStartFromUtcTooEarlyOrLate, null, "event_guest_arrived_early_message", "displaymessages_UnknownError")]
    [InlineData(OperationErrorCode.SignInStartFromUtcTooEarlyOrLate, Start, "another_message", "displaymessages_UnknownError")]
    [InlineData(OperationErrorCode.SignInStartFromUtcTooEarlyOrLate, Start, "event_guest_arrived_too_early_message", "t|d")]
    [InlineData(OperationErrorCode.SignInStartFromUtcTooEarlyOrLate, Start, "event_guest_arrived_early_message", "t|dd MMM")]
    public async Task BackendErrors_WithholdTheData_AndBecomeMessages(OperationErrorCode code, string start, string messageId, string expected)
    {
        // InvalidTotp gives its own label even when metadata is present, and
        // InvalidIncompleteSession gives the QR-code label. A too-early-or-late sign-in falls back
        // to the unknown error unless it has both a start time and one of the two arrival message
        // ids.
        var backend = new Backend();
        backend.Result.ErrorCode = code;
        // Pairs with a null value are dropped, so a row can leave out the start time, the message
        // id or both.
        backend.Result.ErrorMetadata = new[] { ("SignInStartFromUtc", start), ("ErrorMessageId", messageId) }
            .Where(x => x.Item2 != null).ToDictionary(x => x.Item1, x => x.Item2);

        // The regular sign-in address is used, so the flow info is still filled in even though the
        // data is withheld.
        var (data, _, error, flowInfo) = await Get(backend, "?cuid=C&uid=D&totp=7");

        // A "t|d" expectation names the formats the start time is shown in, in the local zone.
        var formats = expected.Split('|');
        // Only the two-format rows use this time, and all of them carry a start, so the default
        // value is never formatted.
        var local = start == null ? default : DateTime.Parse(start).ToLocalTime();
        // Worked case: "t|dd MMM" splits into two formats. The expected text is then the message
        // id, the local start time as a short time, and its day and abbreviated month, filling the
        // two placeholders from Labels.
        Assert.Equal(formats.Length == 2 ? $"{messageId} {local.ToString(formats[0])} {local.ToString(formats[1])}" : expected, error);
        Assert.Null(data);
        Assert.Equal(FlowType.RegularSignInFlow, flowInfo.FlowType);
    }
}
