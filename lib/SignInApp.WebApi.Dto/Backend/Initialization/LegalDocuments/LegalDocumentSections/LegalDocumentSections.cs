namespace zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.LegalDocuments.LegalDocumentSections;

/// <summary>
/// A section of a sectional document. SectionType is the JSON discriminator that tells which
/// section class to read.
/// </summary>
public interface ILegalDocumentSectionDto
{
    LegalDocumentSectionType SectionType { get; }
}

public enum LegalDocumentSectionType
{
    Header,
    Paragraph,
    Footer,
    Questionnaire,
    Quiz
}

public class ParagraphSectionDto : ILegalDocumentSectionDto
{
    public virtual LegalDocumentSectionType SectionType => LegalDocumentSectionType.Paragraph;
    public string Text { get; set; }
}

public class HeaderSectionDto : ParagraphSectionDto
{
    public override LegalDocumentSectionType SectionType => LegalDocumentSectionType.Header;
}

public class FooterSectionDto : ParagraphSectionDto
{
    public override LegalDocumentSectionType SectionType => LegalDocumentSectionType.Footer;
}
