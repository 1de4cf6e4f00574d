/*
 * Renders the footer's navigation buttons and forwards each click to the content-page navigation
 * service. On initialization it subscribes to the navigation's language-change and button-setup
 * events. Dispose removes both handlers so a discarded footer is no longer called. A button-setup
 * event rebuilds the injected view model's flags and then re-renders, while a language change only
 * re-renders.
 */
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace zalsaRel.SignInApp.WebApp.Pages.Components.Footer;

public class MainFooterBase : ComponentBase, IDisposable
{
    [Inject]
    protected IContentPageNavigation Navigation { get; set; } = null!;

    [Inject]
    protected MainFooterViewModel ViewModel { get; set; } = null!;

    [Parameter]
    public bool IsHide { get; set; }

    /// <summary>
    /// False when the footer is hidden, or when the current list holds only Previous or nothing,
    /// because the view model does not count Previous as a footer button.
    /// </summary>
    protected bool ShowButtons => !IsHide && ViewModel.HasButtons;

    protected override void OnInitialized()
    {
        Navigation.OnLanguageChanged += OnLanguageChanged;
        Navigation.OnSetupButtons += OnSetupButtons;
    }

    public void Dispose()
    {
        Navigation.OnLanguageChanged -= OnLanguageChanged;
        Navigation.OnSetupButtons -= OnSetupButtons;
    }

    /// <summary>
    /// The click is reported before moving back a screen, so the click notification always comes
    /// first.
    /// </summary>
    protected void OnPrevious(MouseEventArgs args)
    {
        Navigation?.ButtonClicked(LayoutButtonType.Previous);
        Navigation?.PreviousScreen();
    }

    protected void OnNext(MouseEventArgs args)
    {
        Navigation?.ButtonClicked(LayoutButtonType.Next);
        Navigation?.NextScreen();
    }

    protected void OnAccept(MouseEventArgs args)
    {
        Navigation?.ButtonClicked(LayoutButtonType.Accept);
    }

    protected void OnDecline(MouseEventArgs args)
    {
        Navigation?.ButtonClicked(LayoutButtonType.Decline);
    }

    protected void OnAcceptAndSign(MouseEventArgs args)
    {
        Navigation?.ButtonClicked(LayoutButtonType.AcceptAndSign);
    }

    private void OnLanguageChanged()
    {
        StateHasChanged();
    }

    private void OnSetupButtons(IEnumerable<LayoutButtonType>? buttons)
    {
        ViewModel.SetupButtons(buttons);
        StateHasChanged();
    }
}
