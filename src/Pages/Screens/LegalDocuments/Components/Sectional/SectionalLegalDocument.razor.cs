/*
 * Widens the shared page layout to 640 while the sectional document is shown and sets it to 510 on
 * disposal. It also tells the markup whether there are any sections to render.
 */
using System.Linq;
using Microsoft.AspNetCore.Components;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Components.Sectional
{
    public class SectionalLegalDocumentBase : ComponentBase, System.IDisposable
    {
        [Parameter]
        public Models.SectionalLegalDocumentModel Model { get; set; }

        protected override void OnParametersSet()
        {
            ContentPageViewModel.ChangeLayoutMaxWidth(640);
        }

        public bool HasSections()
        {
            // Returns false for a null model, a null section list or an empty list.
            return (Model?.DocumentSections != null) && Model.DocumentSections.Any();
        }

        public void Dispose()
        {
            ContentPageViewModel.ChangeLayoutMaxWidth(510);
        }
    }
}
