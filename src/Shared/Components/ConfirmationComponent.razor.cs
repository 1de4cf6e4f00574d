/*
 * Modal body for a yes/no question; OK and Cancel close the modal that hosts it, giving the caller
 * Ok(true) or a cancelled result.
 */
using System.Threading.Tasks;
using Blazored.Modal;
using Blazored.Modal.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace zalsaRel.SignInApp.WebApp.Shared.Components
{
    public partial class ConfirmationComponent
    {
        /// <summary>
        /// The hosting modal, cascaded by the Blazored modal that shows this component.
        /// </summary>
        [CascadingParameter] private BlazoredModalInstance ModalInstance { get; set; }

        [Inject] private IStringLocalizer L10N { get; set; }

        /// <summary>
        /// Already localized; null shows the default question.
        /// </summary>
        [Parameter] public string Text { get; set; }

        /// <summary>
        /// The true value is what callers read as confirmation.
        /// </summary>
        private Task OnOk() => ModalInstance.CloseAsync(ModalResult.Ok(true));

        /// <summary>
        /// Cancel sets the result's Cancelled flag.
        /// </summary>
        private Task OnCancel() => ModalInstance.CloseAsync(ModalResult.Cancel());
    }
}
