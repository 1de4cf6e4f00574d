/*
 * The kinds of toast that OnShow can carry.
 */
namespace zalsaRel.SignInApp.WebApp.Application.Notifications.Toast;

public enum ToastType
{
    Success,
    Warning,
    Error
}
