/*
 * Hosts the welcome screen: it loads the view model and passes the page's Next event to it,
 * unsubscribing on dispose.
 */
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.Greetings;

public class GreetingsStepBase : ComponentBase, IDisposable
{
    [Inject] protected GreetingsStepViewModel ViewModel { get; set; }
    [Inject] protected IContentPageNavigation LayoutEvents { get; set; }

    protected override void OnInitialized()
    {
        LayoutEvents.OnNextScreen += OnNextScreenAsync;

        ViewModel.Load();
    }

    public void Dispose()
    {
        LayoutEvents.OnNextScreen -= OnNextScreenAsync;
    }

    private Task OnNextScreenAsync()
    {
        // InvokeAsync runs OnNext on the render context.
        return InvokeAsync(() => ViewModel.OnNext());
    }
}
