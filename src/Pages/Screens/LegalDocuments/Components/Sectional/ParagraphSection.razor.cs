/*
 * Code-behind for a paragraph section of a sectional legal document; it receives the
 * ParagraphSectionModel to render as a parameter.
 */
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections;
using Microsoft.AspNetCore.Components;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Components.Sectional
{
    public class ParagraphSectionBase : ComponentBase
    {
        [Parameter]
        public ParagraphSectionModel Model { get; set; }
    }
}
