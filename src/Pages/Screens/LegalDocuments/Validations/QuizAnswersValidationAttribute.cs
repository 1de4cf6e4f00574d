/*
 * Validates one quiz question's answer options in two stages. First, at least one option must have
 * a non-empty Answer, otherwise the result is "validation_AnswerRequired". Then, only if some
 * option has a CorrectAnswer set, every option's Answer must match its CorrectAnswer, otherwise
 * the result is "validation_WrongAnswer". Errors are attached to the name of the validated member.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections.Quiz;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Validations;

public class QuizAnswersValidationAttribute : ValidationAttribute
{
    public QuizAnswersValidationAttribute()
    {
    }

    protected override ValidationResult IsValid(object value, ValidationContext validationContext)
    {
        // Reads the question from the context instance rather than from value, so it acts only on
        // a QuizQuestionModel property. Any other owner, or a null Answers list, passes.
        if (validationContext?.ObjectInstance is not QuizQuestionModel question || question.Answers is null)
        {
            return ValidationResult.Success;
        }

        var isValid = RequiredValidate(question);

        if (!isValid)
        {
            return GetErrorValidationResult(validationContext, "validation_AnswerRequired");
        }

        // Questions whose options have no CorrectAnswer are only checked for being answered.
        if (CanUseCorrectAnswersValidation(question))
        {
            isValid = CorrectAnswersValidate(question);
        }

        return !isValid ? GetErrorValidationResult(validationContext, "validation_WrongAnswer") : ValidationResult.Success;
    }

    private static ValidationResult GetErrorValidationResult(ValidationContext validationContext, string message)
    {
        return new ValidationResult(message, new[] { validationContext.MemberName! });
    }

    private static bool CanUseCorrectAnswersValidation(QuizQuestionModel question)
    {
        return question.Answers.Any(x => !string.IsNullOrEmpty(x.CorrectAnswer));
    }

    private static bool CorrectAnswersValidate(QuizQuestionModel question)
    {
        // For multiple choice, a null Answer or CorrectAnswer counts as "N", so an option with
        // Answer null and CorrectAnswer "N" passes.
        if (question.QuestionType is QuizQuestionType.MultipleChoice)
        {
            return question
                .Answers
                .Select(x => new { Answer = x.Answer ?? "N", CorrectAnswer = x.CorrectAnswer ?? "N" })
                .All(x => x.Answer == x.CorrectAnswer || (string.IsNullOrEmpty(x.Answer) && string.IsNullOrEmpty(x.CorrectAnswer)));
        }

        // Other types compare values as stored, with null and empty treated as equal. Here an
        // option with Answer null and CorrectAnswer "N" fails.
        return question.Answers.All(x => x.Answer == x.CorrectAnswer || (string.IsNullOrEmpty(x.Answer) && string.IsNullOrEmpty(x.CorrectAnswer)));
    }

    private static bool RequiredValidate(QuizQuestionModel question)
    {
        return question.Answers.Any(x => !string.IsNullOrEmpty(x.Answer));
    }
}
