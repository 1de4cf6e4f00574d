/*
 * Abstract base for every legal document kind. Each subclass overrides DocumentType with a fixed
 * value, while the converters and validators tell kinds apart by runtime type. Id, Uid and
 * VersionUid are copied into accepted-document records, and IsMandatory drives the upload and
 * video rules.
 */
using System;
using System.Collections.Generic;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models;

public abstract class LegalDocumentModel
{
    public abstract LegalDocumentType DocumentType { get; }

    public int Id { get; set; }
    public Guid Uid { get; set; }
    public string? Header { get; set; }
    public LegalDocumentFlowType FlowType { get; set; }
    public bool IsMandatory { get; set; }
    public LegalDocumentAcceptDeclineRule AcceptDeclineRule { get; set; }
    public bool IsSignable { get; set; }
    public string? VersionUid { get; set; }
    public IEnumerable<string>? ApplicableLanguages { get; set; }
    public IEnumerable<string>? ApplicableVisitorTypes { get; set; }
}
