/*
 * A video document. Once it is accepted, its reported status becomes Viewed.
 */
using System.ComponentModel.DataAnnotations;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Validations;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models;

public class VideoLegalDocumentModel : LegalDocumentModel
{
    public override LegalDocumentType DocumentType => LegalDocumentType.Video;

    public string? FileUrl { get; set; }

    /// <summary>
    /// Must be true only for a mandatory video that has a FileUrl.
    /// </summary>
    [VideoValidation]
    public bool IsViewed { get; set; }
}
