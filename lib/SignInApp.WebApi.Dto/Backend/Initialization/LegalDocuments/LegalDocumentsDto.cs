using System;
using System.Collections.Generic;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.LegalDocuments.LegalDocumentSections;

namespace zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.LegalDocuments;

public class LegalDocumentsDto
{
    public IEnumerable<LegalDocumentDto> Documents { get; set; }
}

public class LegalDocumentDto
{
    public LegalDocumentType DocumentType { get; set; }
    public int Id { get; set; }
    public Guid Uid { get; set; }
    public string VersionUid { get; set; }
    public bool IsMandatory { get; set; }
    public bool IsSignable { get; set; }
    public string Header { get; set; }
    public LegalDocumentAcceptDeclineRule AcceptDeclineRule { get; set; }
    public LegalDocumentFlowType FlowType { get; set; }
    public IEnumerable<string> ApplicableLanguages { get; set; }
    public IEnumerable<string> ApplicableVisitorTypes { get; set; }

    /// <summary>
    /// Sectional documents only; read polymorphically by SectionType.
    /// </summary>
    public IEnumerable<ILegalDocumentSectionDto> DocumentSections { get; set; }

    /// <summary>
    /// Pdf and Video documents only.
    /// </summary>
    public string FileUrl { get; set; }

    /// <summary>
    /// FileUpload documents only.
    /// </summary>
    public string Instructions { get; set; }
}

public enum LegalDocumentType
{
    Sectional,
    Pdf,
    FileUpload,
    Video
}

/// <summary>
/// The kind of flow a document is shown in (matched by name in LegalDocumentApplicableFilters).
/// </summary>
public enum LegalDocumentFlowType
{
    SignIn,
    PreRegistration
}

/// <summary>
/// The app reads no value of this yet; only the default is named.
/// </summary>
public enum LegalDocumentAcceptDeclineRule
{
    None
}

/// <summary>
/// The app reads no value of this yet; only the default is named.
/// </summary>
public enum LegalDocumentUploadType
{
    None
}
