/*
 * Code-behind for the host selection screen. It ties the view model and the layout's navigation
 * events to the component's lifetime. Handlers are attached in OnInitializedAsync and detached in
 * Dispose, which also disposes the view model. View model change events can come from timer
 * threads, so every callback is routed through InvokeAsync onto the renderer's context before it
 * re-renders or navigates.
 */
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;
using Microsoft.AspNetCore.Components;
using System;
using System.Threading.Tasks;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.HostSelection
{
    public class HostSelectionStepBase : ComponentBase, IDisposable
    {
        [Inject]
        protected HostSelectionStepViewModel ViewModel { get; set; }

        [Inject]
        protected IContentPageNavigation LayoutEvents { get; set; }

        /// <summary>
        /// Subscriptions come before LoadAsync so the HostsChanged raised at the end of pinned-host
        /// loading already triggers a re-render.
        /// </summary>
        protected override Task OnInitializedAsync()
        {
            LayoutEvents.OnPreviousScreen   += OnPreviousAsync;
            ViewModel.OnHostsChanged        += OnViewModelChanged;
            ViewModel.OnLoadingChanged      += OnViewModelChanged;

            return ViewModel.LoadAsync();
        }

        /// <summary>
        /// Detaches the same three handlers attached at initialization, so the shared navigation
        /// service no longer holds a reference to this component.
        /// </summary>
        public void Dispose()
        {
            LayoutEvents.OnPreviousScreen   -= OnPreviousAsync;
            ViewModel.OnHostsChanged        -= OnViewModelChanged;
            ViewModel.OnLoadingChanged      -= OnViewModelChanged;

            ViewModel.Dispose();
        }

        private Task OnPreviousAsync()
        {
            // The layout can raise this outside the render context, so the state change and screen
            // switch run through InvokeAsync.
            return InvokeAsync(() => {
                ViewModel.OnPrevious();
            });
        }

        private void OnViewModelChanged(object sender, EventArgs e)
        {
            // Search results arrive on a System.Timers thread, so StateHasChanged must be
            // dispatched, not called directly.
            InvokeAsync(StateHasChanged);
        }
    }
}
