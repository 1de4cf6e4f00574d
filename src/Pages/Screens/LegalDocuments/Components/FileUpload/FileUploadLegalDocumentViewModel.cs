/*
 * Handles files chosen in a legal document uploader. OnChange uploads each new file's bytes to the
 * backend for the current customer and site. Each returned URL is recorded as an UploadedFileModel
 * on the bound document, and a failed upload shows a localized error toast. Initialize binds the
 * document model and the form's validator. HasError reads that validator's messages for the
 * UploadedFiles field. IsLoading is raised when an upload starts and cleared once OnChange
 * finishes. CleanupUploader only raises an event for the component to act on.
 */
using zalsaRel.SignInApp.WebApp.Application;
using zalsaRel.SignInApp.WebApp.Application.Clients.Backend;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;
using zalsaRel.SignInApp.WebApp.Application.Notifications.Toast;
using zalsaRel.SignInApp.WebApp.Application.Validators;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Localization;
using System;
using System.Linq;
using System.Threading.Tasks;
using Syncfusion.Blazor.Inputs;
using System.IO;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Components.FileUpload
{
    public class FileUploadLegalDocumentViewModel
    {
        private readonly IBackendClient _backendClient;
        private readonly IContentPageState _state;
        private readonly IToastNotifications _toastNotifications;
        private readonly IStringLocalizer _localizer;
        public event EventHandler OnCleanupUploader;
        public bool IsLoading { get; set; }

        /// <summary>
        /// Placeholder until Initialize supplies the form's real validator.
        /// </summary>
        private IEditContextValidator _validator = new EditContextValidator(null);

        public FileUploadLegalDocumentModel LegalDocument { get; set; } = new FileUploadLegalDocumentModel();

        public FileUploadLegalDocumentViewModel(IBackendClient backendClient, 
            IContentPageState state, 
            IToastNotifications toastNotifications, 
            IStringLocalizer localizer)
        {
            _backendClient = backendClient;
            _state = state;
            _toastNotifications = toastNotifications;
            _localizer = localizer;
        }

        /// <summary>
        /// Call before use so uploads and HasError work against the form's own model and validator.
        /// </summary>
        public void Initialize(FileUploadLegalDocumentModel model, IEditContextValidator validator)
        {
            LegalDocument   = model;
            _validator      = validator;
        }

        public async Task OnChange(UploadChangeEventArgs args)
        {
            try
            {
                IsLoading = true;

                // Files upload one after another. The catch is outside the loop, so one exception
                // skips the remaining files while earlier uploads stay in the list.
                foreach (var file in args.Files)
                {
                    // Skips files already recorded under the same name and type, so reselecting a
                    // file does not upload it twice.
                    if (ShouldUpload(file))
                    {
                        var fileUrl = await _backendClient.UploadFileAsync(
                            _state.SiteConfiguration.CustomerId,
                            _state.SiteConfiguration.SiteId,
                            file.Stream.ToArray(),
                            file.FileInfo.Name);

                        // An empty URL means the backend returned no location; the file is not
                        // recorded.
                        if (string.IsNullOrEmpty(fileUrl))
                        {
                            _toastNotifications.ShowError(_localizer["displaymessages_UnknownError"]);
                        }
                        else
                        {
                            var uploadedFileModel = ToUploadedFileModel(file.FileInfo, fileUrl);
                            LegalDocument.UploadedFiles.Add(uploadedFileModel);
                        }
                    }
                }                                
            }
            catch (Exception e)
            {
                DebugConsole.WriteError(e);
                _toastNotifications.ShowError(_localizer["displaymessages_UnknownError"]);
            }
            finally
            {
                IsLoading = false;
            }
           
        }

        /// <summary>
        /// A cancelled upload leaves IsLoading untouched.
        /// </summary>
        public void OnUploadStart(UploadingEventArgs args)
        {
            if (!args.Cancel)
            {
                IsLoading = true;
            }
        }

        public void OnRemove(string url)
        {
            RemoveFromUploadedFiles(url);
        }

        internal bool HasError()
        {
            FieldIdentifier fieldIdentifier = GetFieldIdentifier();
            return _validator.GetValidationMessages(fieldIdentifier).Any();
        }

        /// <summary>
        /// Compares names without extension, the same form ToUploadedFileModel stores. For example,
        /// "Contract.PDF" of type "pdf" matches a stored "contract" of type "pdf" and is skipped.
        /// </summary>
        internal bool ShouldUpload(UploadFiles file)
        {
            string fileName = Path.GetFileNameWithoutExtension(file.FileInfo.Name);
            return !LegalDocument.UploadedFiles.Any(x => IsSameFile(fileName, file.FileInfo.Type, x.Name, x.Type));
        }

        /// <summary>
        /// Matches URLs case-insensitively under the current culture. When no URL matches, null is
        /// passed to Remove.
        /// </summary>
        internal void RemoveFromUploadedFiles(string url)
        {
            UploadedFileModel fileToRemove = LegalDocument.UploadedFiles.FirstOrDefault(x => string.Equals(x.Url, url, StringComparison.CurrentCultureIgnoreCase));            
            LegalDocument.UploadedFiles.Remove(fileToRemove);
        }


        /// <summary>
        /// Both name and type must match, ignoring case under ordinal comparison.
        /// </summary>
        internal static bool IsSameFile(string lName, string lType, string rName, string rType)
        {
            return string.Compare(lName, rName, StringComparison.OrdinalIgnoreCase) == 0 &&
                   string.Compare(lType, rType, StringComparison.OrdinalIgnoreCase) == 0;                        
        }

        internal static UploadedFileModel ToUploadedFileModel(Syncfusion.Blazor.Inputs.FileInfo fileInfo, string fileUrl)
        {
            // Gets a fresh Guid on each call, so the Id is not derived from the file.
            return new UploadedFileModel
            {
                Id      = Guid.NewGuid(),
                Name    = Path.GetFileNameWithoutExtension(fileInfo.Name),
                Size    = fileInfo.Size,
                Type    = fileInfo.Type,
                Url     = fileUrl,
            };
        }

        /// <summary>
        /// Must match the field the form validator attaches messages to, or HasError never sees
        /// them.
        /// </summary>
        private FieldIdentifier GetFieldIdentifier()
        {
            return new FieldIdentifier(LegalDocument, nameof(LegalDocument.UploadedFiles));
        }

        public void CleanupUploader()
        {
            OnCleanupUploader?.Invoke(this, EventArgs.Empty);
        }
    }
}
