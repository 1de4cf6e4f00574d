/*
 * Holds the questionnaire section model that QuestionnaireSection iterates to render its
 * questions.
 */
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections;
using Microsoft.AspNetCore.Components;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Components.Sectional.Questionnaire;

public class QuestionnaireSectionBase : ComponentBase
{
    [Parameter] public QuestionnaireSectionModel? Model { get; set; }
}
