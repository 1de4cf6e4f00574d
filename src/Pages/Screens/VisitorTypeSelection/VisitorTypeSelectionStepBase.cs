using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.VisitorTypeSelection;

/// <summary>
/// Picking a type moves on by itself; only the layout's Previous is handled here.
/// </summary>
public class VisitorTypeSelectionStepBase : ComponentBase, IDisposable
{
    [Inject] protected VisitorTypeSelectionStepViewModel ViewModel { get; set; }
    [Inject] protected IContentPageNavigation LayoutEvents { get; set; }

    protected override void OnInitialized()
    {
        ViewModel.Load();
        LayoutEvents.OnPreviousScreen += OnPreviousAsync;
    }

    public void Dispose()
    {
        LayoutEvents.OnPreviousScreen -= OnPreviousAsync;
    }

    private Task OnPreviousAsync()
    {
        return InvokeAsync(() => ViewModel.OnPrevious());
    }
}
