/*
 * Chooses the footer buttons for a legal document from whether it is mandatory and signable, and
 * always appends Previous last.
 */
using System.Collections.Generic;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Logic
{
    public static class FooterButtonsSelector
    {
        public static List<LayoutButtonType> GetLegalDocumentButtons(bool isMandatory, bool isSignable)
        {
            var legalDocumentButtons = isMandatory
                ? GetMandatoryDocumentButtons(isSignable)
                : GetOptionalDocumentButtons(isSignable);

            // Each helper builds a fresh list, so appending here never touches a shared list. For
            // example, optional and signable gives AcceptAndSign, Decline, Previous.
            legalDocumentButtons.Add(LayoutButtonType.Previous);

            return legalDocumentButtons;
        }

        private static List<LayoutButtonType> GetMandatoryDocumentButtons(bool isSignable)
        {
            // Mandatory documents get no Decline or Next button: only Accept, or AcceptAndSign
            // when signable.
            return !isSignable ? new List<LayoutButtonType>() { LayoutButtonType.Accept } : new List<LayoutButtonType>() { LayoutButtonType.AcceptAndSign };
        }

        // Optional LD could be a signable or non signable document.
        private static List<LayoutButtonType> GetOptionalDocumentButtons(bool isSignable)
        {
            // Non-signable optional documents offer Decline and Next instead of an accept button.
            return isSignable
                ? new List<LayoutButtonType>() { LayoutButtonType.AcceptAndSign, LayoutButtonType.Decline }
                : new List<LayoutButtonType>() { LayoutButtonType.Decline, LayoutButtonType.Next };
        }
    }
}
