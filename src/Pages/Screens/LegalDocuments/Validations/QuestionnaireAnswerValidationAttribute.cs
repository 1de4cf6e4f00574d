using System.ComponentModel.DataAnnotations;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections.Questionnaire;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Validations;

public class QuestionnaireAnswerValidationAttribute : ValidationAttribute
{
    /// <summary>
    /// A checkbox must be checked, and a Yes/No question answered Yes, unless the question may be
    /// left unchecked; a Yes/No question must be answered either way.
    /// </summary>
    protected override ValidationResult IsValid(object value, ValidationContext validationContext)
    {
        if (validationContext?.ObjectInstance is not QuestionnaireQuestionModel question)
        {
            return ValidationResult.Success;
        }

        if (question.Type is QuestionnaireQuestionType.YesNo && !question.IsDirty)
        {
            return GetErrorValidationResult(validationContext, "validation_AnswerRequired");
        }

        if (question.IsChecked || question.CanLeaveUnchecked)
        {
            return ValidationResult.Success;
        }

        return GetErrorValidationResult(validationContext,
            question.Type is QuestionnaireQuestionType.YesNo ? "validation_WrongAnswer" : "validation_AnswerRequired");
    }

    private static ValidationResult GetErrorValidationResult(ValidationContext validationContext, string message)
    {
        return new ValidationResult(message, new[] { validationContext.MemberName! });
    }
}
