/*
 * A visitor's data: site and device ids, the chosen host, general information such as field
 * values, immunization status, ids, QR code and photo, plus the accepted documents with signature
 * and answers, and an optional incomplete-session id.
 */
using System;
using System.Collections.Generic;

namespace zalsaRel.SignInApp.WebApi.Dto.Backend.VisitorInfo;

public class VisitorInfoDto
{
    public Guid CustomerId { get; set; }
    public Guid SiteId { get; set; }
    public int InternalSiteId { get; set; }
    public string HardwareId { get; set; }
    public VisitInformationDto VisitInformation { get; set; }
    public GeneralInformationDto GeneralInformation { get; set; }
    public AcceptedDocumentsDto AcceptedDocuments { get; set; }
    public Guid? IncompleteId { get; set; }
}

public class VisitInformationDto
{
    public int HostId { get; set; }
    public string HostFullName { get; set; }
}

public class GeneralInformationDto
{
    /// <summary>
    /// As an IDictionary&lt;string, string&gt; it can be read with DictionaryExtensions.GetValue,
    /// which yields null for a missing key instead of throwing.
    /// </summary>
    public Dictionary<string, string> FieldsData { get; set; }
    public ImmunizationStatusDto ImmunizationStatus { get; set; }
    public Guid? VisitorId { get; set; }
    public Guid? GuestId { get; set; }
    public string QRCode { get; set; }
    public byte[] PhotoBitmap { get; set; }
}

public class ImmunizationStatusDto
{
    /// <summary>
    /// A VerificationStatus name.
    /// </summary>
    public string CertificateStatus { get; set; }
    public string QrCode { get; set; }
}

public class AcceptedDocumentsDto
{
    public string SignatureBase64 { get; set; }
    public IEnumerable<AcceptedDocumentDto> Documents { get; set; }
}

public class AcceptedDocumentDto
{
    /// <summary>
    /// Id, Uid and VersionUid mirror LegalDocumentDto's identifiers, so an accepted document can be
    /// matched to the one offered.
    /// </summary>
    public int Id { get; set; }
    public Guid Uid { get; set; }
    public string VersionUid { get; set; }
    public bool IsSigned { get; set; }
    public IEnumerable<AcceptedDataDto> Data { get; set; }
}

/// <summary>
/// One answer block of an accepted document: an uploaded file list, a questionnaire question or
/// a quiz question.
/// </summary>
public class AcceptedDataDto
{
    public int? Id { get; set; }
    public string Label { get; set; }
    public DataType Type { get; set; }
    public IEnumerable<DataItemDto> Items { get; set; }
}

public class DataItemDto
{
    public int? Id { get; set; }
    public string Label { get; set; }
    public string Value { get; set; }
}

/// <summary>
/// Unlike LegalDocumentSectionType it has FileUpload and no Header, Paragraph or Footer.
/// </summary>
public enum DataType
{
    FileUpload,
    Questionnaire,
    Quiz
}
