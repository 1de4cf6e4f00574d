/*
 * Sets the footer to Previous and Next and fills the inherited meeting details from the visitor
 * held in state. The component's Previous and Next calls reach the base class, since this class
 * defines neither.
 */
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;
using zalsaRel.SignInApp.WebApp.Pages.Components.MeetingDetails;
using static zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation.LayoutButtonType;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.ReturningMeetingDetails;

/// <summary>
/// Shows the details found for a returning visitor; the change links come from the base class.
/// </summary>
public class ReturningMeetingDetailsStepViewModel : MeetingDetailsViewModel
{
    private readonly IContentPageNavigation _navigation;
    private readonly IContentPageState _state;

    /// <summary>
    /// The same services go to the base class; these copies serve Load.
    /// </summary>
    public ReturningMeetingDetailsStepViewModel(IContentPageNavigation navigation, IContentPageState state) : base(navigation, state)
    {
        _navigation = navigation;
        _state = state;
    }

    public override void Load()
    {
        _navigation.ChangeButtons(new List<LayoutButtonType> { Previous, Next });
        // Reads the visitor from the shared state, so it shows whatever earlier screens stored
        // there.
        LoadData(_state.Visitor);
    }
}
