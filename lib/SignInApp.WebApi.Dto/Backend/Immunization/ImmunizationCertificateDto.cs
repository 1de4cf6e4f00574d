/*
 * A certificate's verification result and QR code; Verified, being zero, is the default status.
 */
namespace zalsaRel.SignInApp.WebApi.Dto.Backend.Immunization;

public class ImmunizationCertificateDto
{
    public VerificationStatus CertificateStatus { get; set; }
    public string QrCode { get; set; }
}

public enum VerificationStatus
{
    Verified,
    Unverified,
    InvalidSignature,
    QrCodeNotValid
}
