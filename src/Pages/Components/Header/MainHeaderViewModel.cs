/*
 * Holds whether the header shows a previous button and resolves the logo URL from the site
 * configuration. The constructor applies the default list, which contains Previous, so the button
 * starts visible.
 */
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;
using zalsaRel.SignInApp.WebApp.Application.Clients.Backend;

namespace zalsaRel.SignInApp.WebApp.Pages.Components.Header;

public class MainHeaderViewModel
{
    private static readonly LayoutButtonType[] DefaultButtons = { LayoutButtonType.Previous };

    private readonly IContentPageState _state;
    private readonly BackendUrl _backendUrl;

    public bool ShowPreviousButton { get; set; }

    public MainHeaderViewModel(IContentPageState state, BackendUrl backendUrl)
    {
        _state = state;
        _backendUrl = backendUrl;

        // Setup the default buttons
        SetupButtons(null);
    }

    public void SetupButtons(IEnumerable<LayoutButtonType>? buttons)
    {
        // Use the defaults to set all buttons
        if (buttons == null) buttons = DefaultButtons;

        // Reset first so that a list without Previous hides the button. An empty list hides it
        // too.
        ShowPreviousButton = false;
        foreach (var button in buttons)
        {
            if (button == LayoutButtonType.Previous) ShowPreviousButton = true;
        }
    }

    /// <summary>
    /// A logo URL containing "https" is returned unchanged. Anything else, including null or empty,
    /// is passed to the backend to build a file picture URL.
    /// </summary>
    public string GetSitePictureUrl()
    {
        return !string.IsNullOrEmpty(_state.SiteConfiguration.General.LogoUrl) && _state.SiteConfiguration.General.LogoUrl.Contains("https")
            ? _state.SiteConfiguration.General.LogoUrl
            : _backendUrl.GetFilePictureUrl(_state.SiteConfiguration.General.LogoUrl);
    }
}
