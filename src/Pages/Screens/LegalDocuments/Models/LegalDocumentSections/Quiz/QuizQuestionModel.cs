/*
 * A quiz question with its answer options; QuestionType decides whether validation treats null
 * answers as "N".
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Validations;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections.Quiz;

public class QuizQuestionModel
{
    public int Id { get; set; }
    public string? Text { get; set; }
    public QuizQuestionType QuestionType { get; set; }

    /// <summary>
    /// Validated as a whole list, which requires at least one non-empty Answer among the options.
    /// </summary>
    [QuizAnswersValidation]
    public IList<QuizAnswerModel> Answers { get; set; } = new List<QuizAnswerModel>(0);
}
