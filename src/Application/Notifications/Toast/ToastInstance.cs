/*
 * Pairs a toast's settings with an id and a timestamp.
 */
namespace zalsaRel.SignInApp.WebApp.Application.Notifications.Toast;

public class ToastInstance
{
    public Guid Id { get; set; }
    public DateTime TimeStamp { get; set; }
    public ToastSettings ToastSettings { get; set; }
}
