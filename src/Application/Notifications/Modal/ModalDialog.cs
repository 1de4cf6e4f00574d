/*
 * Wraps the Blazored modal service to show confirmation, warning and information dialogs and wait
 * until they close. Each method builds parameters that carry the optional text, picks options for
 * the header or close button, shows its component and awaits the modal's Result task. As a result,
 * callers resume only after the dialog is closed.
 */
using Blazored.Modal;
using Blazored.Modal.Services;
using zalsaRel.SignInApp.WebApp.Shared.Components;

namespace zalsaRel.SignInApp.WebApp.Application.Notifications.Modal
{
    public class ModalDialog : IModalDialog
    {
        private readonly IModalService _modalService;

        public ModalDialog(IModalService modalService)
        {
            _modalService = modalService;
        }

        public async Task<bool> ShowConfirmationDialogAsync(string text = null)
        {
            var parameters = GetModalParameters(text);
            var options = GetModalOptions(true);
            var formModal = _modalService.Show<ConfirmationComponent>("Confirmation", parameters, options);

            var result = await formModal.Result;
            // A cancelled modal counts as declined, and any other way of closing counts as
            // confirmed.
            return !result.Cancelled;
        }

        public async Task ShowWarningDialogAsync(string text = null)
        {
            var parameters = GetModalParameters(text);
            // Warnings keep the close button, while confirmations hide it.
            var options = GetModalOptions(false);
            var formModal = _modalService.Show<WarningComponent>(string.Empty, parameters, options);

            await formModal.Result;
        }

        public async Task ShowInformationDialog(string title, string text)
        {
            var parameters = GetModalParameters(text);
            parameters.Add(nameof(InformationComponent.Title), title);
            // The header is hidden, so the title reaches the user only through the component's
            // Title parameter.
            var options = new ModalOptions() { HideHeader = true, Class = "information-modal" };
            var formModal = _modalService.Show<InformationComponent>(title, parameters, options);

            await formModal.Result;
        }

        private static ModalOptions GetModalOptions(bool hideCloseButton)
        {
            return new ModalOptions() { HideCloseButton = hideCloseButton };
        }

        /// <summary>
        /// The parameter name comes from ConfirmationComponent but is passed to all three dialog
        /// types, so each receives the text under the name Text.
        /// </summary>
        private static ModalParameters GetModalParameters(string text)
        {
            var parameters = new ModalParameters();
            // Null or empty text adds no parameter, leaving the component's Text parameter unset.
            if (!string.IsNullOrEmpty(text))
                parameters.Add(nameof(ConfirmationComponent.Text), text);

            return parameters;
        }
    }

}
