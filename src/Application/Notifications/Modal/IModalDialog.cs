/*
 * Shows confirmation, warning and information dialogs; only the confirmation returns a bool.
 */
namespace zalsaRel.SignInApp.WebApp.Application.Notifications.Modal
{
    public interface IModalDialog
    {
        Task<bool> ShowConfirmationDialogAsync(string text = null);

        Task ShowWarningDialogAsync(string text = null);

        Task ShowInformationDialog(string title, string text);
    }
}
