using zalsaRel.Core.AppFlow.Model;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.YesNoChoice;

/// <summary>
/// Asks the screen's question and stores "Yes" or "No" under its ResultFieldKey, then moves on.
/// </summary>
public class YesNoChoiceStepViewModel
{
    private readonly IContentPageNavigation _navigation;
    private readonly IContentPageState _state;

    public YesNoChoiceScreen Parameters { get; private set; }

    public YesNoChoiceStepViewModel(IContentPageNavigation navigation, IContentPageState state)
    {
        _navigation = navigation;
        _state = state;
    }

    public void Load()
    {
        Parameters = _state.CurrentParameters as YesNoChoiceScreen ?? new YesNoChoiceScreen();

        // Only Previous in the layout; the answers move forward.
        _navigation.ChangeButtons(new List<LayoutButtonType> { LayoutButtonType.Previous });
    }

    public void OnAnswer(bool yes)
    {
        _state.Visitor.AddOrReplaceCustomData(Parameters.ResultFieldKey, yes ? "Yes" : "No");

        ChangeState(TriggerType.Next);
    }

    public void OnPrevious() => ChangeState(TriggerType.Previous);

    private void ChangeState(TriggerType trigger)
    {
        _state.ChangeState(trigger);

        _navigation.ChangeScreen(_state.CurrentState);
    }
}
