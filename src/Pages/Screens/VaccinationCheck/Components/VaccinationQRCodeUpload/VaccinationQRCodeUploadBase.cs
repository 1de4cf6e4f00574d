/*
 * Uploads a vaccination QR code image and moves the flow on. The component loads its injected view
 * model when it initialises and passes each upload change to that view model for validation. It
 * then clears the uploader and raises OnNext only when the view model did not flag the code as
 * invalid. The no-code path records the absence through the view model and also raises OnNext.
 */
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Inputs;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.VaccinationCheck.Components.VaccinationQRCodeUpload
{
    public class VaccinationQRCodeUploadBase : ComponentBase, IDisposable
    {
        protected SfUploader UploaderObject;

        [Inject]
        protected VaccinationQRCodeUploadViewModel ViewModel { get; set; }

        [Inject]
        protected IContentPageNavigation LayoutEvents { get; set; }

        [Parameter]
        public EventCallback<MouseEventArgs> OnNext { get; set; }

        protected override void OnInitialized()
        {
            ViewModel.Load();
        }

        public void Dispose()
        {
            UploaderObject?.Dispose();
        }

        public async Task OnChange(UploadChangeEventArgs args)
        {
            await ViewModel.OnChange(args);
            await UploaderObject?.ClearAllAsync();

            // When the code is invalid the component stays on this step instead of advancing.
            if (ViewModel.IsQrInvalid == false)
            {
                await OnNext.InvokeAsync();
            }
        }

        public void OnUploadStart(UploadingEventArgs args)
        {
            // A cancelled upload leaves IsLoading unchanged, but the component re-renders either
            // way.
            if (args.Cancel == false)
            {
                ViewModel.IsLoading = true;
            }

            StateHasChanged();
        }

        public void OnNoCode(MouseEventArgs args)
        {
            ViewModel.NoCode();

            OnNext.InvokeAsync(args);
        }
    }
}
