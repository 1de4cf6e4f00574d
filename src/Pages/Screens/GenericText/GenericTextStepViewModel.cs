using zalsaRel.Core.AppFlow.Model;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.GenericText;

/// <summary>
/// Shows the screen's title and text. Every flow uses it as an end screen (a denied visitor), with
/// no node after it, so it offers no buttons: no Next, and no Previous back into the validation.
/// </summary>
public class GenericTextStepViewModel
{
    private readonly IContentPageNavigation _navigation;
    private readonly IContentPageState _state;

    public GenericTextScreen Parameters { get; private set; }

    public GenericTextStepViewModel(IContentPageNavigation navigation, IContentPageState state)
    {
        _navigation = navigation;
        _state = state;
    }

    public void Load()
    {
        Parameters = _state.CurrentParameters as GenericTextScreen ?? new GenericTextScreen();

        _navigation.ChangeButtons(new List<LayoutButtonType>());
    }
}
