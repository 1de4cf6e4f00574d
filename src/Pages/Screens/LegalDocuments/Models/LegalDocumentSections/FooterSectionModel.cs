/*
 * A paragraph section that reports the Footer section type instead of Paragraph, while reusing
 * Text.
 */
namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections;

public class FooterSectionModel : ParagraphSectionModel
{
    public override LegalDocumentSectionType SectionType => LegalDocumentSectionType.Footer;
}
