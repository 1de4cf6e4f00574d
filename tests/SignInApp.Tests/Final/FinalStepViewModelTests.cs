/*
 * Tests FinalStepViewModel.Load, which completes the visit with the backend according to the flow
 * type. It then navigates away or records an incomplete QR, and shows the unknown-error screen
 * when the call fails. Make builds a ContentPageState from a one-node screen flow, a
 * ContentPageNavigation whose screen errors are collected, and a NavigationManager that records
 * targets. Unless a client is passed, it also builds a DispatchProxy implementing IBackendClient
 * that records calls. The last test instead wires the app's BackendClient to BackendHttp answering
 * BadRequest.
 */
using System.Net;
using System.Reflection;
using Microsoft.AspNetCore.Components;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.SiteConfiguration;
using zalsaRel.SignInApp.WebApi.Dto.Constants;
using zalsaRel.SignInApp.WebApp.Application.Clients.Backend;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;
using zalsaRel.SignInApp.WebApp.Pages.Screens.Final;
using Xunit;

namespace SignInApp.Tests.Final;

public class FinalStepViewModelTests
{
    // Records the backend calls; complete/signin answers Answer; every call fails when Fails.
    public class Backend : DispatchProxy
    {
        public List<(string Name, object[] Args)> Calls { get; } = new();
        public string Answer { get; set; } = "";
        public bool Fails { get; set; }

        /// <summary>
        /// Each call is recorded before Fails is checked, so a failing call still appears in Calls.
        /// A Task&lt;string&gt; method gets Answer, and any other return type gets a completed
        /// Task.
        /// </summary>
        protected override object Invoke(MethodInfo method, object[] args)
        {
            Calls.Add((method.Name, args));
            if (Fails) throw new HttpRequestException("offline");
            return method.ReturnType == typeof(Task<string>) ? Task.FromResult(Answer) : Task.CompletedTask;
        }
    }

    /// <summary>
    /// Initialize must run before the manager is used. NavigateToCore only records the target and
    /// its ForceLoad flag.
    /// </summary>
    private sealed class Browser : NavigationManager
    {
        public List<(string Uri, bool ForceLoad)> Went { get; } = new();
        public Browser() => Initialize("http://app/", "http://app/");
        protected override void NavigateToCore(string uri, NavigationOptions options) => Went.Add((uri, options.ForceLoad));
    }

    private static readonly Guid Token = new("11111111-1111-1111-1111-111111111111");
    private static readonly Guid VisitorGuest = new("22222222-2222-2222-2222-222222222222");

    private sealed record Setup(FinalStepViewModel ViewModel, ContentPageState State, Backend Backend, Browser Browser, List<string> Errors);

    /// <summary>
    /// A null visitorGuest leaves the visitor without a GuestId. When a client is passed in,
    /// Setup.Backend is null because the as cast fails.
    /// </summary>
    private static Setup Make(FlowType flow, Consumer consumer = Consumer.Browser, Guid? visitorGuest = null, IBackendClient client = null)
    {
        var state = new ContentPageState();
        state.Initialize(new InitializeAppDto
        {
            ScreenFlow = """{ "Nodes": [ { "Id": 1, "State": "Success", "Screen": { "ScreenType": "VirtualInProgress" } } ] }""",
            SiteConfiguration = new SiteConfigurationDto()
        }, consumer, new ApplicationFlowInfo { FlowType = flow, TokenId = Token });
        state.Visitor.GuestId = visitorGuest;
        var navigation = new ContentPageNavigation();
        var errors = new List<string>();
        navigation.OnScreenError += errors.Add;
        // DispatchProxy.Create returns an IBackendClient whose every call goes to Backend.Invoke.
        client ??= DispatchProxy.Create<IBackendClient, Backend>();
        var browser = new Browser();
        return new Setup(new FinalStepViewModel(navigation, state, client, browser), state, client as Backend, browser, errors);
    }

    /// <summary>
    /// Per the rows, sign-ins call CompleteSignIn with the consumer first, employee sign-out calls
    /// CompleteSignOut, and pre-registration calls CompletePreRegistration. Browsers go to /success
    /// and kiosks go to a companion URI. A touchless sign-in with a non-empty answer keeps that
    /// answer as IncompleteQR and navigates nowhere.
    /// </summary>
    [Theory]
    [InlineData(FlowType.RegularSignInFlow, Consumer.Browser, "", "CompleteSignIn", "/success", null)]
    [InlineData(FlowType.EmployeeSignIn, Consumer.Kiosk, null, "CompleteSignIn", "zalsarel://companion/signincompleted?success=true", null)]
    [InlineData(FlowType.TouchlessSignIn, Consumer.Browser, "QR-7", "CompleteSignIn", null, "QR-7")]
    [InlineData(FlowType.EmployeeSignOut, Consumer.Browser, "", "CompleteSignOut", "/success", null)]
    [InlineData(FlowType.EmployeeSignOut, Consumer.Kiosk, "", "CompleteSignOut", "zalsarel://companion/signoutcompleted?success=true", null)]
    [InlineData(FlowType.PreRegistration, Consumer.Browser, "", "CompletePreRegistration", null, null)]
    public async Task Load_CompletesByFlow_ThenLeavesOrShowsTheResult(FlowType flow, Consumer consumer, string answer,
        string call, string leavesFor, string incompleteQr)
    {
        var s = Make(flow, consumer);
        s.Backend.Answer = answer;

        await s.ViewModel.Load();

        Assert.Equal(new[] { call }, s.Backend.Calls.Select(c => c.Name));
        if (call == "CompleteSignIn") Assert.Equal(consumer, s.Backend.Calls[0].Args[0]);
        // ForceLoad is expected exactly for the zalsarel: scheme, so the kiosk sign-in row expects
        // (uri, true) and the browser rows expect ("/success", false).
        Assert.Equal(leavesFor == null ? [] : new[] { (leavesFor, leavesFor.StartsWith("zalsarel:")) }, s.Browser.Went);
        Assert.Equal(incompleteQr, s.State.CompletionInfo.IncompleteQR);
        Assert.Equal(flow, s.ViewModel.Flow);
        Assert.False(s.ViewModel.IsLoading);
        Assert.Empty(s.Errors);
    }

    [Theory]
    [InlineData(FlowType.TouchlessSignIn, "11111111-1111-1111-1111-111111111111")]
    [InlineData(FlowType.RegularSignInFlow, "22222222-2222-2222-2222-222222222222")]
    public async Task SignIn_SendsTheFlowsGuestId_ElseTheVisitors(FlowType flow, string expected)
    {
        var s = Make(flow, visitorGuest: VisitorGuest);

        await s.ViewModel.Load();

        // CompleteSignIn's fourth argument is the guest id: for TouchlessSignIn it is the flow's
        // TokenId, and otherwise it is the visitor's GuestId.
        Assert.Equal(new Guid(expected), s.Backend.Calls.Single().Args[3]);
    }

    [Theory]
    [InlineData(FlowType.RegularSignInFlow)]
    public async Task AFailedCompletion_ShowsTheErrorScreen_AndGoesNowhere(FlowType flow)
    {
        var s = Make(flow);
        // With Fails set, the proxy throws HttpRequestException, which Load must turn into the
        // unknown-error message with no navigation and IsLoading reset.
        s.Backend.Fails = true;

        await s.ViewModel.Load();

        Assert.Equal(new[] { "displaymessages_UnknownError" }, s.Errors);
        Assert.Empty(s.Browser.Went);
        Assert.False(s.ViewModel.IsLoading);
    }

    [Fact]
    public async Task APreRegistrationTheBackendRejects_ShowsTheErrorScreen()
    {
        // Here the request goes through the real BackendClient to BackendHttp, and its BadRequest
        // status must surface as the same unknown-error screen.
        var s = Make(FlowType.SignUpQr, client: new BackendClient(new BackendHttp { Status = HttpStatusCode.BadRequest }));

        await s.ViewModel.Load();

        Assert.Equal(new[] { "displaymessages_UnknownError" }, s.Errors);
    }
}
