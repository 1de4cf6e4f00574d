/*
 * Checks that a mandatory video with a file URL has been viewed; in every other case validation
 * passes.
 */
using System.ComponentModel.DataAnnotations;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Validations;

public class VideoValidationAttribute : ValidationAttribute
{
    public VideoValidationAttribute()
    {
    }

    protected override ValidationResult IsValid(object value, ValidationContext validationContext)
    {
        var legalDocument = validationContext.ObjectInstance as VideoLegalDocumentModel;

        // A missing instance or a missing URL passes first, which also guarantees legalDocument is
        // non-null for the checks below.
        if (string.IsNullOrEmpty(legalDocument?.FileUrl))
        {
            return ValidationResult.Success;
        }

        if (!legalDocument.IsMandatory)
        {
            return ValidationResult.Success;
        }

        // Reads IsViewed from the instance, not from the validated value; a failure reports
        // "validation_VideoMustBeViewed" on the validated member.
        if (legalDocument.IsViewed)
        {
            return ValidationResult.Success;
        }

        return new ValidationResult(
            errorMessage: "validation_VideoMustBeViewed",
            memberNames: new string[] { validationContext.MemberName! }
        );
    }
}
