/*
 * Drives the page that shows the current screen. On initialization it subscribes to the
 * navigation, step and layout-width events, then has ContentPageViewModel load the initial data
 * from the page URI. Each handler updates the view model or the layout style and re-renders
 * through InvokeAsync, because an event can be raised outside the render context. Dispose removes
 * the same handlers; this matters most for the static layout-width event, which would otherwise
 * keep the page alive.
 */
using zalsaRel.Core.AppFlow.Model;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;

namespace zalsaRel.SignInApp.WebApp.Pages;

/// <summary>
/// The page that hosts the flow: follows the navigation events of the screens and the step
/// progress of the state.
/// </summary>
public class ContentPageBase : ComponentBase, IDisposable
{
    [Inject] protected ContentPageViewModel ViewModel { get; set; }
    [Inject] protected IContentPageNavigation Navigation { get; set; }
    [Inject] protected IContentPageState State { get; set; }
    [Inject] protected NavigationManager NavigationManager { get; set; }

    protected string LayoutStyle { get; private set; }

    protected override async Task OnInitializedAsync()
    {
        Navigation.OnScreenChanged += OnScreenChanged;
        Navigation.OnScreenError += OnScreenError;
        Navigation.OnLoadingChanged += OnLoadingChanged;
        Navigation.OnLanguageChanged += OnLanguageChanged;
        State.OnStepChanged += OnStepChanged;
        // The event is static, so it is subscribed through the type, not the injected instance.
        ContentPageViewModel.OnLayoutMaxWidthChanged += OnLayoutMaxWidthChanged;

        await ViewModel.Load(new Uri(NavigationManager.Uri));
    }

    public void Dispose()
    {
        Navigation.OnScreenChanged -= OnScreenChanged;
        Navigation.OnScreenError -= OnScreenError;
        Navigation.OnLoadingChanged -= OnLoadingChanged;
        Navigation.OnLanguageChanged -= OnLanguageChanged;
        State.OnStepChanged -= OnStepChanged;
        ContentPageViewModel.OnLayoutMaxWidthChanged -= OnLayoutMaxWidthChanged;
    }

    private void OnScreenChanged(ModelStates state)
    {
        // Clearing the style drops a max width set by a previous screen, until the new screen sets
        // its own.
        LayoutStyle = null;
        // Each screen starts with the default buttons; a screen that needs others sets them on load.
        Navigation.ResetButtons();
        ViewModel.ChangeScreen(state);
        InvokeAsync(StateHasChanged);
    }

    private void OnScreenError(string errorLabelId)
    {
        ViewModel.ErrorMessageId = errorLabelId;
        InvokeAsync(StateHasChanged);
    }

    private Task OnLoadingChanged(bool isLoading)
    {
        ViewModel.IsLoading = isLoading;
        // The render task is returned so whoever raises OnLoadingChanged can await the re-render.
        return InvokeAsync(StateHasChanged);
    }

    private void OnLanguageChanged()
    {
        InvokeAsync(StateHasChanged);
    }

    private void OnStepChanged(int step)
    {
        InvokeAsync(StateHasChanged);
    }

    private void OnLayoutMaxWidthChanged(int maxWidth)
    {
        LayoutStyle = $"max-width: {maxWidth}px";
        InvokeAsync(StateHasChanged);
    }
}
