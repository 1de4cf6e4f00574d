/*
 * Prepares the summary screen. Load replaces the layout's buttons with a single Finish button and
 * then passes the visitor from the shared page state to the inherited LoadData. The navigation and
 * state services are kept here and also passed to the base view model.
 */
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;
using zalsaRel.SignInApp.WebApp.Pages.Components.MeetingDetails;
using static zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation.LayoutButtonType;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.Summary;

public class SummaryStepViewModel : MeetingDetailsViewModel
{
    private readonly IContentPageNavigation _navigation;
    private readonly IContentPageState _state;

    public SummaryStepViewModel(IContentPageNavigation navigation, IContentPageState state) : base(navigation, state)
    {
        _navigation = navigation;
        _state = state;
    }

    public override void Load()
    {
        SetupLayoutButtons();
        LoadData(_state.Visitor);
    }

    private void SetupLayoutButtons() => _navigation.ChangeButtons(new List<LayoutButtonType> { Finish });
}
