/*
 * A questionnaire section of a sectional legal document: a list of questions, each of checkbox or
 * yes/no type.
 */
using System.Collections.Generic;

namespace zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.LegalDocuments.LegalDocumentSections.Questionnaire;

public class QuestionnaireSectionDto : ILegalDocumentSectionDto
{
    /// <summary>
    /// Has no setter, so the class alone fixes the discriminator value that selects it when
    /// sections are read.
    /// </summary>
    public LegalDocumentSectionType SectionType => LegalDocumentSectionType.Questionnaire;
    public IEnumerable<QuestionnaireQuestionDto> Questions { get; set; }
}

public class QuestionnaireQuestionDto
{
    public int Id { get; set; }
    public string Text { get; set; }
    public QuestionnaireQuestionType Type { get; set; }
    public bool CanLeaveUnchecked { get; set; }
    public bool IsChecked { get; set; }
}

public enum QuestionnaireQuestionType
{
    Checkbox,
    YesNo
}
