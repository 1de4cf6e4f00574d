/*
 * ShowError requests an error toast; OnShow carries a toast's type and text.
 */
namespace zalsaRel.SignInApp.WebApp.Application.Notifications.Toast
{
    public interface IToastNotifications
    {
        event Action<ToastType, string> OnShow;

        void ShowError(string message);
    }
}
