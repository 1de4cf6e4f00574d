/*
 * An answer option. Answer and CorrectAnswer are compared as strings, and an Answer of "Y" marks
 * the option as chosen when it is converted.
 */
namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections.Quiz;

public class QuizAnswerModel
{
    public int Id { get; set; }
    public string? Text { get; set; }

    public string? CorrectAnswer { get; set; }
    public string? Answer { get; set; }
}
