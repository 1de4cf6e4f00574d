/*
 * Keeps the header's back button in step with content navigation. Between initialization and
 * dispose, button sets announced by the navigation event go to the injected view model, which
 * decides ShowBackButton. A back click reports a Previous click, then moves to the previous
 * screen.
 */
using System.Collections.Generic;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace zalsaRel.SignInApp.WebApp.Pages.Components.Header
{
    public class MainHeaderBase : ComponentBase, System.IDisposable
    {
        [Inject]
        protected IContentPageNavigation Navigation { get; set; } = null!;

        [Inject]
        protected MainHeaderViewModel ViewModel { get; set; } = null!;

        public bool ShowBackButton => ViewModel.ShowPreviousButton;

        protected override void OnInitialized()
        {
            Navigation.OnSetupButtons += OnSetupButtons;
        }

        public void Dispose()
        {
            Navigation.OnSetupButtons -= OnSetupButtons;
        }

        protected void OnPrevious(MouseEventArgs args)
        {
            Navigation?.ButtonClicked(LayoutButtonType.Previous);
            Navigation?.PreviousScreen();
        }

        private void OnSetupButtons(IEnumerable<LayoutButtonType> buttons)
        {
            ViewModel.SetupButtons(buttons);

            // Needed because the event does not come from this component's own UI handlers.
            StateHasChanged();
        }
    }
}
