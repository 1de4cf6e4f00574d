/*
 * A document shown from a file URL; the accepted-document converter records no data for it.
 */
namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models;

public class PdfLegalDocumentModel : LegalDocumentModel
{
    public override LegalDocumentType DocumentType => LegalDocumentType.Pdf;
    public string? FileUrl { get; set; }
}
