/*
 * Code-behind that receives the quiz section model whose questions QuizSection renders.
 */
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections;
using Microsoft.AspNetCore.Components;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Components.Sectional.Quiz
{
    public class QuizSectionBase : ComponentBase
    {
        [Parameter]
        public QuizSectionModel Model { get; set; }
    }
}
