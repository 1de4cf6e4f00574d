/*
 * Outcome of a vaccination QR code upload: success or error.
 */
namespace zalsaRel.SignInApp.WebApp.Pages.Screens.VaccinationCheck.Components.VaccinationQRCodeUpload
{
    public enum QRCodeResult
    {
        Success,
        Error
    }
}
