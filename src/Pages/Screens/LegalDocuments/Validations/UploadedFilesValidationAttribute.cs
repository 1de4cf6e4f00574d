/*
 * Requires at least one uploaded file, but only on a mandatory FileUploadLegalDocumentModel; any
 * other case passes.
 */
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;
using System.Linq;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Validations;

public class UploadedFilesValidationAttribute : ValidationAttribute
{
    public UploadedFilesValidationAttribute()
    {
    }

    protected override ValidationResult IsValid(object value, ValidationContext validationContext)
    {
        // The document comes from the context instance and the files come from the validated
        // value. A null or empty list on a mandatory document fails with
        // "validation_UploadedFilesRequired".
        var legalDocument = validationContext.ObjectInstance as FileUploadLegalDocumentModel;
        var uploadedFiles = value as IEnumerable<UploadedFileModel>;

        if (legalDocument is null || !legalDocument.IsMandatory)
        {
            return ValidationResult.Success;
        }

        if (uploadedFiles is not null && uploadedFiles.Any())
        {
            return ValidationResult.Success;
        }

        return new ValidationResult(
            errorMessage: "validation_UploadedFilesRequired",
            memberNames: new string[] { validationContext.MemberName! }
        );
    }
}
