/*
 * Subscribes to the notification service's OnShow event when the component initializes and
 * unsubscribes on Dispose. Each message becomes a ToastInstance with a new Guid, added to Toasts,
 * the list the markup renders. After DisplayTime that same instance is removed. Each toast waits
 * on its own delay, so overlapping messages show together and each disappears five seconds after
 * it arrived.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using zalsaRel.SignInApp.WebApp.Application.Notifications.Toast;

namespace zalsaRel.SignInApp.WebApp.Shared.Components
{
    /// <summary>
    /// Shows each IToastNotifications message (already localized) for a few seconds.
    /// </summary>
    public partial class ToastHost : IDisposable
    {
        private static readonly TimeSpan DisplayTime = TimeSpan.FromSeconds(5);

        [Inject] private IToastNotifications ToastNotifications { get; set; }

        private List<ToastInstance> Toasts { get; } = new List<ToastInstance>();

        protected override void OnInitialized()
        {
            ToastNotifications.OnShow += OnShow;
        }

        public void Dispose()
        {
            // The event keeps a reference to this handler, so without this line a removed
            // component would stay reachable and keep being called.
            ToastNotifications.OnShow -= OnShow;
        }

        /// <summary>
        /// Raised from view models outside the render cycle, hence InvokeAsync.
        /// </summary>
        private async void OnShow(ToastType type, string message)
        {
            var toast = new ToastInstance { Id = Guid.NewGuid(), TimeStamp = DateTime.Now, ToastSettings = new ToastSettings(type, message) };
            Toasts.Add(toast);
            await InvokeAsync(StateHasChanged);

            await Task.Delay(DisplayTime);
            // Removes only this toast, whatever was added or removed while it waited.
            Toasts.Remove(toast);
            await InvokeAsync(StateHasChanged);
        }
    }
}
