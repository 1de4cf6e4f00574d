/*
 * Load reads the welcome parameters from the flow state and shows only the Next button. The
 * language list comes from configuration. A language choice goes through CultureService, and the
 * page is then told to re-render. OnNext moves the flow forward and then tells navigation which
 * screen is now current.
 */
using System.Globalization;
using Microsoft.Extensions.Configuration;
using zalsaRel.Core.AppFlow.Model;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;
using zalsaRel.SignInApp.WebApp.Application.Services;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.Greetings;

/// <summary>
/// Backs the welcome screen: its title and text, the language choice and Next.
/// </summary>
public class GreetingsStepViewModel
{
    private readonly IContentPageNavigation _navigation;
    private readonly IContentPageState _state;
    private readonly CultureService _cultureService;

    public GreetingsScreen Parameters { get; private set; }

    public string[] Cultures { get; }

    public GreetingsStepViewModel(IContentPageNavigation navigation, IContentPageState state, CultureService cultureService,
        IConfiguration configuration)
    {
        _navigation = navigation;
        _state = state;
        _cultureService = cultureService;
        // A missing Cultures:Available section gives an empty array, not null.
        Cultures = configuration.GetSection("Cultures:Available").Get<string[]>() ?? Array.Empty<string>();
    }

    public void Load()
    {
        // Parameters of another type, or none, fall back to an empty GreetingsScreen.
        Parameters = _state.CurrentParameters as GreetingsScreen ?? new GreetingsScreen();

        _navigation.ChangeButtons(new List<LayoutButtonType> { LayoutButtonType.Next });
    }

    public bool IsCurrentCulture(string culture) =>
        string.Equals(CultureInfo.CurrentUICulture.Name, culture, StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// The culture is stored in the browser for the next start and applies at once; the page re-renders.
    /// </summary>
    public async Task ChangeLanguage(string culture)
    {
        await _cultureService.SetCulture(culture);

        _navigation.ChangeLanguage();
    }

    public void OnNext()
    {
        _state.ChangeState(TriggerType.Next);

        // Navigation gets the state only after the move, so it shows the screen the flow actually
        // reached.
        _navigation.ChangeScreen(_state.CurrentState);
    }
}
