/*
 * Code-behind that gives the legal document uploader its upload endpoint, built from the site
 * configuration, and a way to clear the uploader's file list.
 */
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
    public partial class FileUploadLegalDocument : FileUploadLegalDocumentBase
    {
        [Inject]
        protected IContentPageState State { get; set; }

        /// <summary>
        /// Plain concatenation, so EndpointUrl needs a trailing slash to produce a valid path.
        /// </summary>
        protected string UploadUrl => State.SiteConfiguration.EndpointUrl + "api/backend/uploadfile";

        internal void OnCancelUploader()
        {
            // The null-conditional makes this a no-op when the base has no uploader instance.
            UploaderObject?.Clear();
        }
    }
}
