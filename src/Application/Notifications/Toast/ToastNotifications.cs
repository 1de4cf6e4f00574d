/*
 * Raises OnShow with a toast type and message for error, success or warning calls. When there are
 * no subscribers, the calls do nothing, and showing the toast is left to whoever subscribes.
 */
namespace zalsaRel.SignInApp.WebApp.Application.Notifications.Toast
{
    public class ToastNotifications : IToastNotifications
    {
        public event Action<ToastType, string> OnShow;

        public void ShowError(string message)
        {
            OnShow?.Invoke(ToastType.Error, message);
        }

        public void ShowSuccess(string message)
        {
            OnShow?.Invoke(ToastType.Success, message);
        }

        public void ShowWarning(string message)
        {
            OnShow?.Invoke(ToastType.Warning, message);
        }
    }
}
