/*
 * A paragraph section that reports the Header section type instead of Paragraph, while reusing
 * Text.
 */
namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections;

public class HeaderSectionModel : ParagraphSectionModel
{
    public override LegalDocumentSectionType SectionType => LegalDocumentSectionType.Header;
}
