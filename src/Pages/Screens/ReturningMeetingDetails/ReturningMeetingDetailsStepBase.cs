/*
 * Loads the view model, then passes the layout's Previous and Next to it through InvokeAsync so
 * they run on the renderer's context. Dispose removes both handlers, since the navigation object
 * outlives this component.
 */
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.ReturningMeetingDetails;

public class ReturningMeetingDetailsStepBase : ComponentBase, IDisposable
{
    [Inject] protected ReturningMeetingDetailsStepViewModel ViewModel { get; set; }
    [Inject] protected IContentPageNavigation LayoutEvents { get; set; }

    protected override void OnInitialized()
    {
        ViewModel.Load();
        LayoutEvents.OnPreviousScreen += OnPreviousAsync;
        LayoutEvents.OnNextScreen += OnNextAsync;
    }

    public void Dispose()
    {
        LayoutEvents.OnPreviousScreen -= OnPreviousAsync;
        LayoutEvents.OnNextScreen -= OnNextAsync;
    }

    private Task OnPreviousAsync()
    {
        return InvokeAsync(() => ViewModel.OnPrevious());
    }

    private Task OnNextAsync()
    {
        return InvokeAsync(() => ViewModel.OnNext());
    }
}
