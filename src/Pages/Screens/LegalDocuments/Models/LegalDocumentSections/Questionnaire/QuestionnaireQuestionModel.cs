/*
 * A questionnaire statement that the visitor checks or leaves unchecked. The accepted-document
 * converter reads only Id, Text and IsChecked, recording IsChecked as "True" or "False".
 */
using System;
using System.ComponentModel.DataAnnotations;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Validations;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections.Questionnaire;

public class QuestionnaireQuestionModel
{
    public int Id { get; set; }
    public string? Text { get; set; }
    public QuestionnaireQuestionType Type { get; set; }

    [QuestionnaireAnswerValidation]
    public bool IsChecked { get; set; }
    public bool IsDirty { get; set; }
    public bool CanLeaveUnchecked { get; set; }
}
