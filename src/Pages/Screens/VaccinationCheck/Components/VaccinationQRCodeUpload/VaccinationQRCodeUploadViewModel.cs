/*
 * Validates an uploaded vaccination certificate through the backend client and records the outcome
 * on the shared visitor state. OnChange accepts exactly one file, sends its bytes and name to
 * ValidateCovidCertificate, and sets IsQrInvalid from the mapped result. Any exception also marks
 * the code invalid, and IsLoading is reset to false on every path. Each validation, like NoCode,
 * overwrites the visitor's certificate model and its "HasVaccinceCertificate" entry.
 */
using zalsaRel.Core.AppFlow.Model;
using zalsaRel.SignInApp.WebApp.Application.Clients.Backend;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Immunization;
using Syncfusion.Blazor.Inputs;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.VaccinationCheck.Components.VaccinationQRCodeUpload
{
    public sealed class VaccinationQRCodeUploadViewModel
    {
        private readonly IContentPageState _state;
        private readonly IBackendClient _client;

        public string TitleLabelId { get; set; }

        public bool VaccinationQrScanning { get; set; }

        public bool IsLoading { get; set; }

        public bool IsQrInvalid { get; set; }

        /// <summary>
        /// 10 * 1024 * 1024 = 10,485,760 bytes, i.e. 10 MiB.
        /// </summary>
        public int MaxFileSize { get; set; } = 10 * 1024 * 1024;

        public VaccinationQRCodeUploadViewModel(IContentPageState state, IBackendClient client)
        {
            if (state == null || client == null)
            {
                throw new ArgumentException("Missing injected services");
            }

            _state = state;
            _client = client;
        }

        public void Load()
        {
            var parameters = _state.CurrentParameters as VaccinationCheckScreen;

            TitleLabelId = "vaccine_screen_qr_header";
            VaccinationQrScanning = parameters.VaccinationQrScanning;
        }

        public async Task OnChange(UploadChangeEventArgs args)
        {
            try
            {
                // Zero or several files leave IsQrInvalid unchanged; the return still passes
                // through the finally block, so IsLoading ends up false.
                if (args.Files.Count != 1)
                {
                    return;
                }

                IsLoading = true;

                var file = args.Files.Single();
                var result = await ValidateCovidCertificate(file.Stream.ToArray(), file.FileInfo.Name);

                // Only QRCodeResult.Error counts as invalid, so any other result clears an invalid
                // flag left by an earlier upload.
                IsQrInvalid = result == QRCodeResult.Error;
            }
            catch (Exception)
            {
                IsQrInvalid = true;
                return;
            }
            finally
            {
                IsLoading = false;
            }
        }

        public async Task<QRCodeResult> ValidateCovidCertificate(byte[] file, string fileName)
        {
            var certificate = await _client.ValidateCovidCertificate(file, fileName);

            var result = GetQRCodeResult(certificate);
            var hasCertificate = result == QRCodeResult.Success
                ? "Yes" : "No";

            // The model is stored even when the status is a failure, so a rejected certificate's
            // status and QR code stay on the visitor; a null DTO stores null.
            _state.Visitor.ImmunizationCertificate = ToModel(certificate);
            _state.Visitor.AddOrReplaceCustomData("HasVaccinceCertificate", hasCertificate);

            return result;
        }

        public void NoCode()
        {
            _state.Visitor.ImmunizationCertificate = null;
            _state.Visitor.AddOrReplaceCustomData("HasVaccinceCertificate", "No");
        }

        /// <summary>
        /// A null certificate or a null status maps to Error, as do the three listed failure
        /// statuses; every other status value maps to Success.
        /// </summary>
        internal static QRCodeResult GetQRCodeResult(ImmunizationCertificateDto certificate) => certificate?.CertificateStatus switch
        {
            null or VerificationStatus.InvalidSignature or VerificationStatus.QrCodeNotValid or VerificationStatus.Unverified
                => QRCodeResult.Error,
            _ => QRCodeResult.Success,
        };

        internal static ImmunizationCertificateModel ToModel(ImmunizationCertificateDto dto) => dto == null ? null : new ImmunizationCertificateModel
        {
            CertificateStatus = dto.CertificateStatus,
            QrCode = dto.QrCode,
        };
    }
}
