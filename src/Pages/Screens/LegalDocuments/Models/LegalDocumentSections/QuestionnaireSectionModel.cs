/*
 * A section holding questionnaire questions. Its fixed Questionnaire SectionType is what the
 * converter filters on before it casts to this class.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections.Questionnaire;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections;

public class QuestionnaireSectionModel : ILegalDocumentSection
{
    public LegalDocumentSectionType SectionType => LegalDocumentSectionType.Questionnaire;

    /// <summary>
    /// Makes validation descend into each question, so the IsChecked attribute runs for every
    /// question.
    /// </summary>
    [ValidateComplexType]
    public IList<QuestionnaireQuestionModel> Questions { get; set; } = new List<QuestionnaireQuestionModel>(0);
}
