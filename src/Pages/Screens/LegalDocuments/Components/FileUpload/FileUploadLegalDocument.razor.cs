using zalsaRel.SignInApp.WebApp.Application.Clients.Backend;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;
using zalsaRel.SignInApp.WebApp.Application.Notifications.Toast;
using zalsaRel.SignInApp.WebApp.Application.Validators;
using zalsaRel.SignInApp.WebApp.Shared.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using System;
using Syncfusion.Blazor.Inputs;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Components.FileUpload
{
    public partial class FileUploadLegalDocumentBase : ComponentBase
    {
        protected SfUploader UploaderObject { get; set; }

        [Inject]
        protected FileUploadLegalDocumentViewModel ViewModel { get; set; }

        [Inject]
        protected IContentPageState State { get; set; }

        [Inject] 
        IStringLocalizer L10N { get; set; }

        /// <summary>
        /// Joined by plain concatenation, so EndpointUrl must end with "/".
        /// </summary>
        protected string UploadUrl => State.SiteConfiguration.EndpointUrl + "api/backend/uploadfile";

        protected bool IsUploaderRendered { get; set; }

        /// <summary>
        /// Adds "error" while the validator has messages for UploadedFiles.
        /// </summary>
        protected string CssClass => ViewModel.HasError() ? "sf-upload error" : "sf-upload";

        protected override void OnParametersSet()
        {
            // Each parameter update shows the uploader again after a cleanup hid it.
            IsUploaderRendered = true;
            ViewModel.OnCleanupUploader += OnCleanupUploader;
        }

        internal void OnCleanupUploader(object? sender, EventArgs args)
        {
            IsUploaderRendered = false;
            // Raised by the view model rather than a UI event, so a re-render is requested here.
            StateHasChanged();
        }

        internal void OnCancelUploader()
        {
            // UploaderObject is null until the uploader has rendered.
            UploaderObject?.Clear();
        }
    }
}
