/*
 * Code-behind for a footer section of a sectional legal document; it receives the
 * FooterSectionModel to render as a parameter.
 */
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections;
using Microsoft.AspNetCore.Components;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Components.Sectional
{
    public class FooterSectionBase : ComponentBase
    {
        [Parameter]
        public FooterSectionModel Model { get; set; }
    }
}
