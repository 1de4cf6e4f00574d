/*
 * Holds the visitor's immunization certificate result and QR code, and converts them to
 * ImmunizationStatusDto, where the status travels as the enum member's name produced by ToString.
 */
#nullable enable
using zalsaRel.SignInApp.WebApi.Dto.Backend.Immunization;
using ImmunizationStatusDto = zalsaRel.SignInApp.WebApi.Dto.Backend.VisitorInfo.ImmunizationStatusDto;

namespace zalsaRel.SignInApp.WebApp.Application.ContentPage.State
{
    public class ImmunizationCertificateModel
    {
        public VerificationStatus CertificateStatus { get; set; }
        public string? QrCode { get; set; }

        public ImmunizationStatusDto ToDto()
        {
            return new ImmunizationStatusDto()
            {
                CertificateStatus = CertificateStatus.ToString(),
                QrCode = QrCode
            };
        }
    }
}
