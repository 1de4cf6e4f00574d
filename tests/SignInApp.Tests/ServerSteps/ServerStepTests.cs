/*
 * Tests the host-selection and server-interaction steps against a hand-written backend and a real
 * content-page state and navigation. Flow.Start builds the state from a JSON node list and merges
 * the navigation's screen and error events into one string list, so tests can assert their
 * sequence. Backend serves hosts from a fixed name table and hands visitor validation to a
 * function set per test; its other calls throw. The host tests type text through the view model
 * and wait for its debounced update. The validation tests check what the result writes into the
 * visitor and which branch the flow takes.
 */
using zalsaRel.Core.AppFlow.Model;
using zalsaRel.SignInApp.WebApi.Dto.Backend.HostSelection;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Immunization;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.SiteConfiguration;
using zalsaRel.SignInApp.WebApi.Dto.Backend.ReturningVisitorDetails;
using zalsaRel.SignInApp.WebApi.Dto.Backend.ServerInteractions;
using zalsaRel.SignInApp.WebApi.Dto.Backend.VisitorInfo;
using zalsaRel.SignInApp.WebApi.Dto.Constants;
using zalsaRel.SignInApp.WebApp.Application.Clients.Backend;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;
using zalsaRel.SignInApp.WebApp.Pages.Screens.HostSelection;
using zalsaRel.SignInApp.WebApp.Pages.Screens.ServerInteractions;
using Xunit;

namespace SignInApp.Tests.ServerSteps;

// The backend calls of the host search and the visitor validation; the others are not used.
internal sealed class Backend : IBackendClient
{
    /// <summary>
    /// The order of the table fixes the host ids: each id is the name's index plus one, so the
    /// second name gets id 2.
    /// </summary>
    public static readonly string[] Names = { "Alice Martin", "Bob Tremblay", "Carol Nguyen" };

    /// <summary>
    /// Each search is recorded as its text and full-match flag joined by a space, for example
    /// "carol True", so tests can tell which typed texts reached the backend.
    /// </summary>
    public List<string> Searches { get; } = new();
    /// <summary>
    /// Set per test. ValidateVisitorAsync passes the visitor info to it, so a test can judge the
    /// fields that were sent or throw to make the call fail.
    /// </summary>
    public Func<VisitorInfoDto, ValidateVisitorDto> Validate { get; set; }

    /// <summary>
    /// Ids come from the position in Names, not from the position in the result, so filtered
    /// results keep the same ids. A name missing from Names would get id 0, since IndexOf returns
    /// -1.
    /// </summary>
    private static HostsDto Hosts(IEnumerable<string> names) =>
        new() { Hosts = names.Select(n => new HostDto { Id = Array.IndexOf(Names, n) + 1, FullName = n }).ToList() };

    /// <summary>
    /// The pinned hosts are the first two names, with ids 1 and 2.
    /// </summary>
    public Task<HostsDto> GetPinnedHostsAsync(Guid c, Guid s) => Task.FromResult(Hosts(Names.Take(2)));
    public Task<HostsDto> SearchHostsAsync(Guid c, Guid s, string searchText, bool isFullMatchSearch, CancellationToken k)
    {
        Searches.Add($"{searchText} {isFullMatchSearch}");
        // Matching is a case-insensitive substring test. "carol" finds only the third name, and
        // "carl" finds none.
        return Task.FromResult(Hosts(Names.Where(n => n.Contains(searchText, StringComparison.OrdinalIgnoreCase))));
    }
    /// <summary>
    /// The method is not async, so an exception thrown by Validate propagates out of the call
    /// itself instead of faulting the returned task.
    /// </summary>
    public Task<ValidateVisitorDto> ValidateVisitorAsync(VisitorInfoDto visitorInfo, ApplicationFlowInfo f) => Task.FromResult(Validate(visitorInfo));
    /// <summary>
    /// This member and the ones below throw NotSupportedException, so an unexpected backend call
    /// raises instead of returning data.
    /// </summary>
    public Task<InitializeAppDto> GetRegularSignInInitialSettingsAsync(Guid c, Guid d, string t) => throw new NotSupportedException();
    public Task<InitializeAppDto> GetTouchlessSignInInitialSettingsAsync(Guid c, Guid g) => throw new NotSupportedException();
    public Task<InitializeAppDto> GetEmployeeSigninSettingsAsync(Guid c, Guid s, string t) => throw new NotSupportedException();
    public Task<InitializeAppDto> GetEmployeeSignOutSettingsAsync(Guid c, Guid s, string t) => throw new NotSupportedException();
    public Task<InitializeAppDto> GetPreRegistrationInitialSettingsAsync(Guid c, Guid g) => throw new NotSupportedException();
    public Task<InitializeAppDto> GetEmployeePreRegistrationSettingsAsync(Guid c, Guid s, Guid v) => throw new NotSupportedException();
    public Task<string> CompleteSignIn(Consumer c, VisitorInfoDto v, FlowType f, Guid? g) => throw new NotSupportedException();
    public Task CompleteSignOut(VisitorInfoDto v) => throw new NotSupportedException();
    public Task CompletePreRegistration(VisitorInfoDto v, ApplicationFlowInfo f) => throw new NotSupportedException();
    public Task ScanQrCodeAsync(Guid c, Guid s, Guid? d) => throw new NotSupportedException();
    public Task<string> UploadFileAsync(Guid c, Guid s, byte[] f, string n) => throw new NotSupportedException();
    public Task<ImmunizationCertificateDto> ValidateCovidCertificate(byte[] f, string n) => throw new NotSupportedException();
    public Task<ReturningVisitorDetailsDto> SearchVisitor(Guid c, int s, string e) => throw new NotSupportedException();
}

internal static class Flow
{
    // Entered at its first node; the navigation records screen changes and errors in the list.
    public static (ContentPageState state, ContentPageNavigation navigation, List<string> events) Start(string nodes)
    {
        var state = new ContentPageState();
        // Two site settings matter to the host tests: a minimum search length of 2 and full-match
        // search. The visitor starts with a stored e-mail address, which the validation tests use
        // to decide validity.
        state.Initialize(new InitializeAppDto
        {
            ScreenFlow = $$"""{ "Nodes": [ {{nodes}} ] }""",
            SiteConfiguration = new SiteConfigurationDto
            {
                CustomerId = Guid.NewGuid(), SiteId = Guid.NewGuid(),
                Features = new FeaturesDto { HostSelection = new HostSelectionFeatureDto { HostSearchMinCharacters = 2, IsFullMatchSearch = true } }
            },
            VisitorInfo = new VisitorInfoDto { GeneralInformation = new() { FieldsData = new() { ["EmailAddress"] = "dana@example.com" } } }
        }, Consumer.Browser, new ApplicationFlowInfo());
        state.ChangeState(TriggerType.Next);

        var navigation = new ContentPageNavigation();
        var events = new List<string>();
        // Screens and errors share one list with a prefix each, so a test sees their relative
        // order.
        navigation.OnScreenChanged += screen => events.Add($"screen {screen}");
        navigation.OnScreenError += error => events.Add($"error {error}");
        return (state, navigation, events);
    }
}

/// <summary>
/// Runs the host step over a two-node flow in which choosing a host leads to the PictureTaking
/// node.
/// </summary>
public class HostSelectionStepViewModelTests
{
    private const string Nodes = """
        { "Id": 1, "State": "VisitorSearching", "Screen": { "ScreenType": "SearchHost" }, "Next": [ { "NodeId": 2 } ] },
        { "Id": 2, "State": "PictureTaking", "Screen": { "ScreenType": "PictureTaking" } }
        """;

    private readonly Backend _backend = new();
    private readonly ContentPageState _state;
    private readonly List<string> _events;
    private readonly HostSelectionStepViewModel _viewModel;

    public HostSelectionStepViewModelTests()
    {
        (_state, var navigation, _events) = Flow.Start(Nodes);
        // The backend URL is the base of the host picture links asserted in the first test.
        _viewModel = new HostSelectionStepViewModel(_backend, navigation, _state, new BackendUrl(new Uri("https://app.test/api/")));
    }

    // Sets the text as typing does and waits for the view model's next update after the debounce.
    private async Task Type(params string[] texts)
    {
        // Each call gets a fresh completion source, so it waits for the update caused by its own
        // texts. Handlers from earlier calls stay subscribed but only complete their own sources,
        // which are already finished.
        var changed = new TaskCompletionSource();
        _viewModel.OnHostsChanged += (_, _) => changed.TrySetResult();
        // The texts are set back to back, faster than the debounce, so only the last one should be
        // searched.
        foreach (var text in texts) _viewModel.SearchText = text;
        // WhenAny returns whichever task finishes first. The test therefore fails after five
        // seconds instead of hanging if OnHostsChanged is never raised.
        Assert.Same(changed.Task, await Task.WhenAny(changed.Task, Task.Delay(5000)));
    }

    [Fact]
    public async Task PinnedHostsShowFirst_TheLastTextIsSearched_NoMatchSaysSo_ShortTextBringsPinnedBack()
    {
        await _viewModel.LoadAsync();
        Assert.True(_viewModel.ShowPinnedHosts);
        Assert.Equal(new[] { "Alice Martin", "Bob Tremblay" }, _viewModel.PinnedHosts.Select(h => h.FullName));
        // The picture URL of the pinned host with id 2 carries the customer, site and host ids as
        // query values.
        Assert.EndsWith("images/host?customerId=" + _state.SiteConfiguration.CustomerId + "&siteId=" + _state.SiteConfiguration.SiteId + "&hostId=2",
            _viewModel.PinnedHosts[1].PictureUrl);

        // Three quick texts lead to a single search, for the last text, with the full-match flag
        // taken from the site configuration.
        await Type("c", "ca", "carol");
        Assert.Equal(new[] { "carol True" }, _backend.Searches);
        Assert.Equal(new[] { "Carol Nguyen" }, _viewModel.Hosts.Select(h => h.FullName));
        Assert.False(_viewModel.ShowPinnedHosts);
        Assert.False(_viewModel.ShowHostNotFoundMessage);

        // A text with no match hides the host list and shows the not-found message instead.
        await Type("carl");
        Assert.False(_viewModel.ShowHosts);
        Assert.True(_viewModel.ShowHostNotFoundMessage);

        // One letter is below the minimum of 2. No search is made, so the count stays at 2, and
        // the pinned hosts come back.
        await Type("c");
        Assert.Equal(2, _backend.Searches.Count);
        Assert.True(_viewModel.ShowPinnedHosts);
        _viewModel.Dispose();
    }

    [Fact]
    public async Task PickingAHost_StoresItAndMovesOn()
    {
        await _viewModel.LoadAsync();
        // Picking the pinned host with id 2 copies its id and name into the visitor and announces
        // the next node's screen.
        _viewModel.OnSelectHost(_viewModel.PinnedHosts[1]);

        Assert.Equal((2, "Bob Tremblay"), (_state.Visitor.HostId, _state.Visitor.HostFullName));
        Assert.Equal(new[] { "screen PictureTaking" }, _events);
    }
}

public class ServerInteractionsViewModelTests
{
    /// <summary>
    /// A new id on each run; it serves as the document to skip.
    /// </summary>
    private static readonly Guid DocumentId = Guid.NewGuid();

    /// <summary>
    /// Node 1 branches to node 2 when VisitorValidationFailed equals Yes, and to node 3 under an
    /// Other condition built on the same field test. The tests show a valid visitor reaching node
    /// 3.
    /// </summary>
    private const string Nodes = """
        { "Id": 1, "State": "ServerInteractionsStep", "Screen": { "ScreenType": "ServerInteractions", "Action": "ValidateVisitor" }, "Next": [
          { "NodeId": 2, "Condition": { "ConditionType": "DataFieldBased", "DataFieldId": "VisitorValidationFailed", "Operator": "Equal",
            "ExpectedValue": "Yes", "AllowToSkipActivityWhenUnsatisfied": false } },
          { "NodeId": 3, "Condition": { "ConditionType": "Other", "OtherConditions": [ { "ConditionType": "DataFieldBased",
            "DataFieldId": "VisitorValidationFailed", "Operator": "Equal", "ExpectedValue": "Yes", "AllowToSkipActivityWhenUnsatisfied": false } ] } } ] },
        { "Id": 2, "State": "GenericText", "Screen": { "ScreenType": "GenericText" } },
        { "Id": 3, "State": "MeetingDetails", "Screen": { "ScreenType": "EnterVisitDetails" } }
        """;

    [Fact]
    public async Task ADeniedVisitor_IsFlaggedWithTheMessage_LosesEarlierSkips_AndTheFlowBranchesToTheDeniedScreen()
    {
        var (state, navigation, events) = Flow.Start(Nodes);
        // Skips from an earlier validation, e.g. before the visitor changed the e-mail from the summary.
        state.Visitor.SetDocumentsToSkip(new() { DocumentId });
        // Validity is judged from the e-mail the backend receives. The unchanged starting address
        // makes IsValid false, so this visitor is denied.
        var backend = new Backend
        {
            Validate = v => new ValidateVisitorDto { IsValid = v.GeneralInformation.FieldsData["EmailAddress"] != "dana@example.com", Message = "denied_message" }
        };

        await new ServerInteractionsViewModel(state, navigation, backend).Load();

        // A denial writes Yes and the response message into the visitor's fields and clears the
        // skips left from before. The Yes then sends the flow to node 2.
        Assert.Equal("Yes", state.Visitor.FieldsData["VisitorValidationFailed"]);
        Assert.Equal("denied_message", state.Visitor.FieldsData["VisitorCustomDataValidationMessageId"]);
        Assert.Empty(state.Visitor.DocumentIdsToSkip);
        Assert.Equal(new[] { "screen GenericText" }, events);
    }

    [Fact]
    public async Task AValidVisitor_LosesAnEarlierFailure_AndTakesTheResponsesChanges()
    {
        var (state, navigation, events) = Flow.Start(Nodes);
        // Leftovers of an earlier denial, which a valid result must remove.
        state.Visitor.AddOrReplaceCustomData("VisitorValidationFailed", "Yes");
        state.Visitor.AddOrReplaceCustomData("VisitorCustomDataValidationMessageId", "denied_message");
        // Besides validity, the response carries document skips, a new visitor type and a new
        // host, and all of them must be copied into the visitor.
        var backend = new Backend
        {
            Validate = _ => new ValidateVisitorDto
            {
                IsValid = true, DocumentIdsToSkip = new() { DocumentId }, NewVisitorTypeId = "Contractor", NewHostId = 4, NewHostFullName = "David Lee"
            }
        };

        await new ServerInteractionsViewModel(state, navigation, backend).Load();

        Assert.False(state.Visitor.FieldsData.ContainsKey("VisitorValidationFailed"));
        Assert.False(state.Visitor.FieldsData.ContainsKey("VisitorCustomDataValidationMessageId"));
        Assert.Equal(new[] { DocumentId }, state.Visitor.DocumentIdsToSkip);
        Assert.Equal(("Contractor", 4, "David Lee"), (state.Visitor.GetVisitorType(), state.Visitor.HostId, state.Visitor.HostFullName));
        Assert.Equal(new[] { "screen MeetingDetails" }, events);
    }

    [Fact]
    public async Task AFailedCall_ShowsTheErrorAndStays()
    {
        var (state, navigation, events) = Flow.Start(Nodes);
        // The validation call throws HttpRequestException.
        var backend = new Backend { Validate = _ => throw new HttpRequestException() };

        await new ServerInteractionsViewModel(state, navigation, backend).Load();

        // The failure leaves the state on the validation node and raises only the error event,
        // carrying the unknown-error message key.
        Assert.Equal(ModelStates.ServerInteractionsStep, state.CurrentState);
        Assert.Equal(new[] { "error displaymessages_UnknownError" }, events);
    }
}
