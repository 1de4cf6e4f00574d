/*
 * Extends the video legal document component base with an injected string localizer, L10N, for the
 * partial class.
 */
using Microsoft.Extensions.Localization;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Components.Video
{
    public partial class VideoLegalDocument : VideoLegalDocumentBase
    {
        [Microsoft.AspNetCore.Components.Inject]
        private IStringLocalizer L10N { get; set; }
    }
}
