/*
 * Hosts the vaccination check step. On init it subscribes to the layout's previous-screen event
 * and loads the view model, and on dispose it unsubscribes so the navigation service stops calling
 * this component.
 */
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;
using Microsoft.AspNetCore.Components;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.VaccinationCheck
{
    public class VaccinationCheckStepBase : ComponentBase, IDisposable
    {
        [Inject]
        protected VaccinationCheckStepViewModel ViewModel { get; set; }

        [Inject]
        protected IContentPageNavigation LayoutEvents { get; set; }

        protected override void OnInitialized()
        {
            LayoutEvents.OnPreviousScreen += OnPreviousAsync;

            ViewModel.Load();
        }

        public void Dispose()
        {
            LayoutEvents.OnPreviousScreen -= OnPreviousAsync;
        }

        private Task OnPreviousAsync()
        {
            // InvokeAsync runs the view-model change and the re-render on the component's
            // dispatcher, whichever context raised the event.
            return InvokeAsync(() =>
            {
                ViewModel.OnPrevious();
                StateHasChanged();
            });
        }
    }
}
