/*
 * Routes only the layout's Previous to the view model, marshalled through InvokeAsync, and loads
 * the view model. Dispose removes the handler from the longer-lived navigation.
 */
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.YesNoChoice;

public class YesNoChoiceStepBase : ComponentBase, IDisposable
{
    [Inject] protected YesNoChoiceStepViewModel ViewModel { get; set; }
    [Inject] protected IContentPageNavigation LayoutEvents { get; set; }

    protected override void OnInitialized()
    {
        LayoutEvents.OnPreviousScreen += OnPreviousAsync;

        ViewModel.Load();
    }

    public void Dispose()
    {
        LayoutEvents.OnPreviousScreen -= OnPreviousAsync;
    }

    private Task OnPreviousAsync() => InvokeAsync(() => ViewModel.OnPrevious());
}
