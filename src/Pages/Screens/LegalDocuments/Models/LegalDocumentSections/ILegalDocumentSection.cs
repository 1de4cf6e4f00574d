/*
 * Lets each legal document section report its kind through SectionType.
 */
namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections;

public interface ILegalDocumentSection
{
    LegalDocumentSectionType SectionType { get; }
}
