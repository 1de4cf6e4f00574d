/*
 * Holds a toast's type and message, both given to the constructor and settable afterwards.
 */
namespace zalsaRel.SignInApp.WebApp.Application.Notifications.Toast;

public class ToastSettings
{
    public ToastType Type { get; set; }
    public string Message { get; set; }


    public ToastSettings(ToastType type, string message)
    {
        Type = type;
        Message = message;
    }
}
