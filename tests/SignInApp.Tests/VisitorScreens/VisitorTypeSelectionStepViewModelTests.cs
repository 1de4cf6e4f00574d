/*
 * Tests the visitor-type step over a six-node flow, with the state starting on the type screen and
 * the types taken from site personalization. Choosing a type writes it into the visitor, may set
 * the host, and changes which later screens are in the visitor's skip list. The tests check where
 * the flow lands. They also check that the skip list keeps the skips given at initialization while
 * dropping those of a type chosen earlier.
 */
using zalsaRel.Core.AppFlow.Model;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.SiteConfiguration;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.SiteConfiguration.Personalization;
using zalsaRel.SignInApp.WebApi.Dto.Constants;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;
using zalsaRel.SignInApp.WebApp.Pages.Screens.VisitorTypeSelection;
using Xunit;

namespace SignInApp.Tests.VisitorScreens;

public class VisitorTypeSelectionStepViewModelTests
{
    /// <summary>
    /// Contractor brings a default host and skips PictureTaking. Delivery is disabled, so it must
    /// not be offered.
    /// </summary>
    private static readonly VisitorTypeDto[] Types =
    {
        new() { Id = "Visitor", IsEnabled = true },
        new() { Id = "Contractor", IsEnabled = true, DefaultHostId = 4, DefaultHostFullName = "David Lee", ScreensToSkip = new[] { "PictureTaking" } },
        new() { Id = "Delivery", IsEnabled = false },
    };

    private sealed record Setup(VisitorTypeSelectionStepViewModel ViewModel, ContentPageState State, List<ModelStates> Screens);

    // Welcome → VisitorTypeSelection → VisitorSearching → PictureTaking → LegalDocuments → Success, on the type screen.
    private static Setup OnTypeScreen(params string[] initialSkips)
    {
        var state = new ContentPageState();
        state.Initialize(new InitializeAppDto
        {
            ScreenFlow = """
                { "Nodes": [
                  { "Id": 1, "State": "WelcomeMessage", "Screen": { "ScreenType": "Greetings" }, "Next": [ { "NodeId": 2 } ] },
                  { "Id": 2, "State": "VisitorTypeSelection", "Screen": { "ScreenType": "VisitTypeSelection" }, "Next": [ { "NodeId": 3 } ] },
                  { "Id": 3, "State": "VisitorSearching", "Screen": { "ScreenType": "SearchHost" }, "Next": [ { "NodeId": 4 } ] },
                  { "Id": 4, "State": "PictureTaking", "Screen": { "ScreenType": "PictureTaking" }, "Next": [ { "NodeId": 5 } ] },
                  { "Id": 5, "State": "LegalDocuments", "Screen": { "ScreenType": "LegalDocs" }, "Next": [ { "NodeId": 6 } ] },
                  { "Id": 6, "State": "Success", "Screen": { "ScreenType": "VirtualInProgress" } } ] }
                """,
            ScreensToSkip = initialSkips,
            SiteConfiguration = new SiteConfigurationDto { Personalization = new() { VisitorTypes = Types } }
        }, Consumer.Browser, new ApplicationFlowInfo());
        state.ChangeState(TriggerType.Next);
        state.ChangeState(TriggerType.Next);

        var navigation = new ContentPageNavigation();
        var screens = new List<ModelStates>();
        navigation.OnScreenChanged += screens.Add;
        var viewModel = new VisitorTypeSelectionStepViewModel(navigation, state);
        viewModel.Load();
        return new Setup(viewModel, state, screens);
    }

    [Fact]
    public void OnlyEnabledTypesAreOffered()
    {
        Assert.Equal(new[] { "Visitor", "Contractor" }, OnTypeScreen().ViewModel.VisitorTypes.Select(t => t.Id));
    }

    /// <summary>
    /// A Contractor takes host 4 from its type, so host search and the photo are both passed over
    /// and the flow lands on LegalDocuments. A Visitor keeps an earlier host 3 and lands on
    /// PictureTaking. A Visitor with no host goes to VisitorSearching, and the host stays 0.
    /// </summary>
    [Theory]
    [InlineData("Contractor", 0, ModelStates.LegalDocuments, 4)]
    [InlineData("Visitor", 3, ModelStates.PictureTaking, 3)]
    [InlineData("Visitor", 0, ModelStates.VisitorSearching, 0)]
    public void HostSearch_IsPassedOver_WhenTheTypeOrAnEarlierSearchGaveAHost(string type, int returningHost, ModelStates landsOn, int hostId)
    {
        var s = OnTypeScreen();
        // Gives the visitor a host found earlier, before the type is chosen.
        if (returningHost != 0) (s.State.Visitor.HostId, s.State.Visitor.HostFullName) = (returningHost, "Carol Nguyen");

        s.ViewModel.OnSelectVisitorType(type);

        Assert.Equal(type, s.State.Visitor.GetVisitorType());
        Assert.Equal(hostId, s.State.Visitor.HostId);
        Assert.Equal(landsOn, s.State.CurrentState);
        Assert.Equal(new[] { landsOn }, s.Screens);
    }

    [Fact]
    public void ChangingType_DropsTheFormerTypesSkips_ButKeepsTheInitialSkips()
    {
        // LegalDocuments is an initial skip. Choosing Contractor puts PictureTaking and
        // VisitorSearching ahead of it in the list.
        var s = OnTypeScreen("LegalDocuments");
        s.ViewModel.OnSelectVisitorType("Contractor");
        Assert.Equal(new[] { ModelStates.PictureTaking, ModelStates.VisitorSearching, ModelStates.LegalDocuments }, s.State.Visitor.ScreensToSkip);

        // Goes back from where the Contractor choice landed, so a second type can be picked.
        s.State.ChangeState(TriggerType.Previous);
        s.ViewModel.OnSelectVisitorType("Visitor");

        // The former type's default host stays, so host search is still passed over.
        Assert.Equal(new[] { ModelStates.VisitorSearching, ModelStates.LegalDocuments }, s.State.Visitor.ScreensToSkip);
        // PictureTaking is no longer skipped, so the flow now stops there.
        Assert.Equal(ModelStates.PictureTaking, s.State.CurrentState);
    }
}
