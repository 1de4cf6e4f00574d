/*
 * A section holding quiz questions. Its fixed Quiz SectionType is what the converter filters on
 * before it casts to this class.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections.Quiz;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections;

public class QuizSectionModel : ILegalDocumentSection
{
    public LegalDocumentSectionType SectionType => LegalDocumentSectionType.Quiz;

    /// <summary>
    /// Makes validation descend into each question, so the per-question answer check runs.
    /// </summary>
    [ValidateComplexType]
    public IList<QuizQuestionModel> Questions { get; set; } = new List<QuizQuestionModel>(0);
}
