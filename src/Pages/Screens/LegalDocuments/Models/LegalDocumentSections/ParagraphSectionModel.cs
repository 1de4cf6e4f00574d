/*
 * A plain text section. SectionType is virtual so the Header and Footer subclasses can report
 * their own type.
 */
namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections;

public class ParagraphSectionModel : ILegalDocumentSection
{
    public virtual LegalDocumentSectionType SectionType => LegalDocumentSectionType.Paragraph;
    public string? Text { get; set; }
}
