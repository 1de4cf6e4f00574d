/*
 * Checks how VisitorInfo handles the visitor's data in three ways: SetVisitorInfo merges a backend
 * VisitorInfoDto into the current visit, Reset clears the visit, and the static ToVisitorInfoDto
 * builds the DTO sent back. Visit builds one shared sample with a host, form fields, a photo, one
 * document answered "True" and an IncompleteId, and can optionally add a Base64 signature made
 * from Signature. DocumentId links the expected document to that sample across all three tests.
 */
using zalsaRel.Core.AppFlow.Model;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Immunization;
using zalsaRel.SignInApp.WebApi.Dto.Backend.VisitorInfo;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;
using Xunit;

namespace SignInApp.Tests.Application;

public class VisitorInfoTests
{
    /// <summary>
    /// Static, so one value holds for the whole test class and the document read back can be
    /// matched to the one the sample carried.
    /// </summary>
    private static readonly Guid DocumentId = Guid.NewGuid();
    private static readonly byte[] Signature = { 9, 8 };

    /// <summary>
    /// When signed is false, SignatureBase64 is null, which the tests use to check that documents
    /// come back unsigned and no signature is sent.
    /// </summary>
    private static VisitorInfoDto Visit(bool signed) => new()
    {
        VisitInformation = new() { HostId = 7, HostFullName = "Ann Host" },
        GeneralInformation = new() { FieldsData = new() { ["FirstName"] = "Bo", ["CompanyName"] = "Acme" }, PhotoBitmap = new byte[] { 1 } },
        AcceptedDocuments = new()
        {
            SignatureBase64 = signed ? Convert.ToBase64String(Signature) : null,
            Documents = new[]
            {
                new AcceptedDocumentDto
                {
                    Uid = DocumentId, VersionUid = "v2",
                    Data = new[] { new AcceptedDataDto { Id = 1, Label = "Q", Items = new[] { new DataItemDto { Value = "True" } } } }
                }
            }
        },
        IncompleteId = Guid.NewGuid()
    };

    [Fact]
    public void SetVisitorInfo_MergesIntoTheVisit()
    {
        var visitor = new VisitorInfo();
        visitor.SetVisitorInfo(Visit(signed: true));
        // This second DTO carries only FirstName, so the merge is expected to overwrite that one
        // key, keep CompanyName, and leave the host, photo, signature and documents from the first
        // call unchanged.
        visitor.SetVisitorInfo(new VisitorInfoDto { GeneralInformation = new() { FieldsData = new() { ["FirstName"] = "Cy" } } });

        Assert.Equal(new Dictionary<string, string> { ["FirstName"] = "Cy", ["CompanyName"] = "Acme" }, visitor.FieldsData);
        Assert.Equal((7, "Ann Host"), (visitor.HostId, visitor.HostFullName));
        Assert.Equal(new byte[] { 1 }, visitor.PhotoBitmap);
        Assert.Equal(Signature, visitor.Signature);
        var document = Assert.Single(visitor.AcceptedDocuments);
        // The sample's SignatureBase64 was set, so the merged document is expected to count as
        // signed.
        Assert.True(document.IsSigned);
        Assert.Equal("True", document.Data.Single().Items.Single().Value);
        // After the second DTO, which carries no IncompleteId, the id is expected to read null.
        Assert.Null(visitor.IncompleteId);
    }

    [Fact]
    public void Reset_ClearsTheVisit_ButNotTheDocumentLists()
    {
        // SignatureId and ImmunizationCertificate are set before the merge so the asserts can show
        // that Reset keeps the first and clears the second.
        var visitor = new VisitorInfo { SignatureId = Guid.NewGuid(), ImmunizationCertificate = new() };
        visitor.SetVisitorInfo(Visit(signed: true));
        visitor.AddScreensToSkip(new[] { ModelStates.LookupPhoto });
        // The documents-to-sign list is expected to survive Reset, while ScreensToSkip is emptied.
        visitor.SetDocumentsToSign(new List<Guid> { DocumentId });

        visitor.Reset();

        Assert.Empty(visitor.FieldsData);
        Assert.Empty(visitor.AcceptedDocuments);
        Assert.Empty(visitor.ScreensToSkip);
        Assert.Equal((0, null, null, null, null), (visitor.HostId, visitor.HostFullName, visitor.PhotoBitmap, visitor.Signature, visitor.ImmunizationCertificate));
        Assert.NotNull(visitor.SignatureId);
        Assert.Equal(new[] { DocumentId }, visitor.DocumentIdsToSign);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ToVisitorInfoDto_SendsTheSignature_OnlyWithASignedDocument(bool signed)
    {
        // Signature is set directly on the visitor, and the test expects it to be sent as Base64
        // only when the merged document is signed.
        var visitor = new VisitorInfo { Signature = Signature, ImmunizationCertificate = new() { CertificateStatus = VerificationStatus.Verified } };
        visitor.SetVisitorInfo(Visit(signed));
        var customerId = Guid.NewGuid();

        // Guid.Empty goes in the second argument. The asserts cover the customer id, site id 5,
        // hardware id "hw-1", and the Verified status sent as its enum name string.
        var dto = VisitorInfo.ToVisitorInfoDto(customerId, Guid.Empty, 5, visitor, "hw-1");

        Assert.Equal((customerId, 5, "hw-1", 7), (dto.CustomerId, dto.InternalSiteId, dto.HardwareId, dto.VisitInformation.HostId));
        Assert.Equal(visitor.FieldsData, dto.GeneralInformation.FieldsData);
        Assert.Equal("Verified", dto.GeneralInformation.ImmunizationStatus.CertificateStatus);
        Assert.Equal(signed ? Convert.ToBase64String(Signature) : null, dto.AcceptedDocuments.SignatureBase64);
        var document = Assert.Single(dto.AcceptedDocuments.Documents);
        Assert.Equal((DocumentId, "v2", signed), (document.Uid, document.VersionUid, document.IsSigned));
        Assert.Equal("True", document.Data.Single().Items.Single().Value);
        Assert.Equal(visitor.IncompleteId, dto.IncompleteId);
    }
}
