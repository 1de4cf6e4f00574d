/*
 * Drives a modal photo cropper. When a new photo URL arrives it opens a crop session through
 * CropService, and the modal closes only after the service reports a finished crop. Accepting asks
 * the service to apply the crop, and its CropCompleted event then stores the base64 result on the
 * shared model and closes with Ok. Cancelling disposes the session, clears the model and closes
 * with Cancel.
 */
using System;
using System.Threading.Tasks;
using Blazored.Modal;
using Blazored.Modal.Services;
using zalsaRel.SignInApp.WebApp.Application.Notifications.Toast;
using zalsaRel.SignInApp.WebApp.Application.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace zalsaRel.SignInApp.WebApp.Shared.Components.PhotoEditor
{
    public class PhotoEditorModalBase : ComponentBase
    {
        [CascadingParameter]
        private BlazoredModalInstance ModalInstance { get; set; } = null!;

        [Parameter]
        public PhotoEditorModel Model { get; set; } = new PhotoEditorModel();

        [Inject]
        public CropService CropService { get; set; } = null!;

        [Inject]
        private IToastNotifications ToastNotifications { get; set; } = null!;

        [Inject]
        public IStringLocalizer StringLocalizer { get; set; } = null!;
        protected override void OnInitialized()
        {
            // This handler is what closes the modal on accept, since OnAcceptAsync itself never
            // closes it.
            CropService.CropCompleted += CropServiceOnCropCompleted;
        }

        protected override async Task OnParametersSetAsync()
        {
            // This check stops the cropper from being rebuilt on every parameter pass, so a
            // session is created only when the URL differs from the one last set up.
            if (Model.PhotoUrl == Model.PreviousPhotoUrl) return;

            await CropService.Create("editablePhoto");

            Model.PreviousPhotoUrl = Model.PhotoUrl;
            Model.ResultBase64 = null;
        }

        protected async Task OnCancel(MouseEventArgs args)
        {
            await ResetCropAsync();
            await ModalInstance.CloseAsync(ModalResult.Cancel());
        }

        protected async Task OnAcceptAsync(MouseEventArgs args)
        {
            await ApplyCropAsync();
        }

        private async Task ApplyCropAsync()
        {
            await CropService.Apply();
        }

        private async Task ResetCropAsync()
        {
            await CropService.DisposeAsync();

            // Clearing PreviousPhotoUrl too means reopening with the same URL builds a fresh
            // session.
            Model.PreviousPhotoUrl = null;
            Model.PhotoUrl = null;
            Model.ResultBase64 = null;
        }

        private async Task CropServiceOnCropCompleted(string croppedBase64)
        {
            Model.ResultBase64 = croppedBase64;

            await ModalInstance.CloseAsync(ModalResult.Ok(croppedBase64));
        }
    }
}
