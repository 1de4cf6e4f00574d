/*
 * A legal document completed by uploading files; the converter turns UploadedFiles into a single
 * FileUpload data entry.
 */
using System.Collections.Generic;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Validations;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models;

public class FileUploadLegalDocumentModel : LegalDocumentModel
{
    public override LegalDocumentType DocumentType => LegalDocumentType.FileUpload;

    public string? Instructions { get; set; }
    public LegalDocumentUploadType UploadType { get; set; }

    /// <summary>
    /// Starts as an empty list; the attribute rejects an empty list only when the document is
    /// mandatory.
    /// </summary>
    [UploadedFilesValidation]
    public IList<UploadedFileModel> UploadedFiles { get; set; } = new List<UploadedFileModel>();
}
