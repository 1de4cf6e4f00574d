/*
 * Drives the summary screen. On initialization it loads the view model and subscribes to the
 * layout's previous and next events, and Dispose removes these subscriptions. Each event runs the
 * matching view model method through InvokeAsync, so it executes on the component's
 * synchronization context even when the event is raised from elsewhere.
 */
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;
using zalsaRel.SignInApp.WebApp.Pages.Components;
using System.ComponentModel.DataAnnotations;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.Summary;

public class SummaryStepBase : ComponentBase, IDisposable
{
    [Inject] protected SummaryStepViewModel ViewModel { get; set; }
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
