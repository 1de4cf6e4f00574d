/*
 * Injects a string localizer into the VaccinationQRCodeUpload component, which extends
 * VaccinationQRCodeUploadBase.
 */
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using Syncfusion.Blazor.Inputs;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.VaccinationCheck.Components.VaccinationQRCodeUpload;

public partial class VaccinationQRCodeUpload : VaccinationQRCodeUploadBase
{
    [Inject]
    private IStringLocalizer L10N { get; set; }
}
