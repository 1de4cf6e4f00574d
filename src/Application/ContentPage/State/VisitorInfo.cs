/*
 * Collects what the visitor supplies during the flow: host, photo, signature, custom fields,
 * immunization result, legal document statuses, and the screens and documents to skip.
 * SetVisitorInfo merges server data in, the AddOrReplace methods keep at most one entry per
 * document or field key, and ToVisitorInfoDto turns the object back into the outgoing DTO.
 * ContentPageState keeps one instance and clears it in place through Reset, and AppStateMachine
 * reads its visitor type and FieldsData when checking flow conditions.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using zalsaRel.Core.AppFlow.Logic;
using zalsaRel.SignInApp.WebApi.Dto.Constants;
using zalsaRel.SignInApp.WebApp.Application.Extensions;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Logic;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Immunization;
using zalsaRel.SignInApp.WebApi.Dto.Backend.VisitorInfo;
using ImmunizationStatusDto = zalsaRel.SignInApp.WebApi.Dto.Backend.VisitorInfo.ImmunizationStatusDto;

namespace zalsaRel.SignInApp.WebApp.Application.ContentPage.State
{
    public class VisitorInfo
    {
        /// <summary>
        /// Returned by GetVisitorType when FieldsData holds no VisitorType entry.
        /// </summary>
        private const string DefaultVisitorType = "Visitor";
        private const string VisitorTypeIdKey = "VisitorType";

        private readonly List<AcceptedDocument> _acceptedDocuments = new(0);
        private readonly List<DocumentInformation> _documentsInformation = new(0);
        private readonly Dictionary<string, string> _fieldsData = new(0);
        private readonly List<Core.AppFlow.Model.ModelStates> _screensToSkip = new(0);
        /// <summary>
        /// Read from the EmailAddress entry of the custom fields; no separate value is stored.
        /// </summary>
        public string? EmailAddress => FieldsData?.GetValue("EmailAddress");

        public int HostId { get; set; }

        public Guid? SignatureId { get; set; }
        public string? HostFullName { get; set; }
        public byte[]? Signature { get; set; }
        public byte[]? PhotoBitmap { get; set; }
        public ImmunizationCertificateModel? ImmunizationCertificate { get; set; }
        public Guid? VisitorId { get; set; }
        public Guid? GuestId { get; set; }
        public string? QRCode { get; set; }
        public Guid? IncompleteId { get; set; }

        /// <summary>
        /// Exposed as a mutable dictionary, so callers can change fields directly without
        /// AddOrReplaceCustomData.
        /// </summary>
        public IDictionary<string, string> FieldsData => _fieldsData;
        public IReadOnlyList<AcceptedDocument> AcceptedDocuments => _acceptedDocuments;
        public IReadOnlyList<DocumentInformation> DocumentsInformation => _documentsInformation;
        public IReadOnlyList<Core.AppFlow.Model.ModelStates> ScreensToSkip => _screensToSkip;

        private List<Guid> _documentIdsToSkip = new List<Guid>(0);
        public IReadOnlyList<Guid> DocumentIdsToSkip => _documentIdsToSkip;

        /// <summary>
        /// Null means no list was set, which stays distinct from an empty list.
        /// </summary>
        private List<Guid>? _documentIdsToSign;
        public IReadOnlyList<Guid>? DocumentIdsToSign => _documentIdsToSign;
        
        /// <summary>
        /// Appends without removing duplicates, which CalculateCountSteps ignores; a null argument
        /// is ignored.
        /// </summary>
        public void AddScreensToSkip(IEnumerable<Core.AppFlow.Model.ModelStates>? screens)
        {
            if (screens == null)
            {
                return;
            }

            _screensToSkip.AddRange(screens);
        }

        public void RemoveScreensToSkip(params Core.AppFlow.Model.ModelStates[] screens)
        {
            RemoveScreensToSkip((IEnumerable<Core.AppFlow.Model.ModelStates>)screens);
        }

        /// <summary>
        /// Removes every entry of each given screen. The screens are copied first, so the visitor's
        /// own ScreensToSkip may be passed to clear it.
        /// </summary>
        public void RemoveScreensToSkip(IEnumerable<Core.AppFlow.Model.ModelStates> screens)
        {
            var screensToRemove = screens.ToList();
            _screensToSkip.RemoveAll(screensToRemove.Contains);
        }

        /// <summary>
        /// Keeps only the accepted documents whose Uid is among the given ids.
        /// </summary>
        public void FilterAcceptedDocumentsByIds(IEnumerable<Guid> documentIds)
        {
            // documentIds is enumerated once per document; an empty set removes every accepted
            // document.
            _acceptedDocuments.RemoveAll(x => !documentIds.Contains(x.Uid));
        }

        /// <summary>
        /// Every status is recorded in DocumentsInformation, keyed by Id, but an AcceptedDocument,
        /// keyed by Uid, is added or replaced only when the converter treats the status as
        /// accepted; a null document is ignored.
        /// </summary>
        public void AddOrReplaceLegalDocument(LegalDocumentModel document, DocumentStatus status)
        {
            if (document == null)
            {
                return;
            }

            var documentInformation = DocumentInformationConverter.Convert(document, status);

            AddOrReplaceDocumentInformation(documentInformation);

            if (AcceptedDocumentConverter.IsStatusAcceptedDocument(status))
            {
                var acceptedDocument = AcceptedDocumentConverter.Convert(document, status);
                AddOrReplaceAcceptedDocuments(acceptedDocument);
            }
        }

        /// <summary>
        /// Replacement removes the old entry and appends the new one, so an updated document moves
        /// to the end. As this is the only path that adds entries, each Id appears at most once.
        /// </summary>
        internal void AddOrReplaceDocumentInformation(DocumentInformation document)
        {
            var existingDocument = _documentsInformation.FirstOrDefault(x => x.Id == document.Id);
            if (existingDocument != null)
            {
                _documentsInformation.Remove(existingDocument);
            }

            _documentsInformation.Add(document);
        }

        /// <summary>
        /// Replaces the skip list; a null or empty list clears it.
        /// </summary>
        internal void SetDocumentsToSkip(List<Guid>? documentIdsToSkip)
        {
            _documentIdsToSkip = documentIdsToSkip ?? new List<Guid>(0);
        }

        /// <summary>
        /// Stores the given list itself; null returns the list to unset.
        /// </summary>
        internal void SetDocumentsToSign(List<Guid>? documentIdsToSign)
        {
            _documentIdsToSign = documentIdsToSign;
        }

        /// <summary>
        /// Same remove-then-append rule keyed by Uid; SetVisitorInfo and AddOrReplaceLegalDocument
        /// both add through here, so each Uid appears at most once.
        /// </summary>
        internal void AddOrReplaceAcceptedDocuments(AcceptedDocument document)
        {
            var existingDocument = _acceptedDocuments.FirstOrDefault(x => x.Uid == document.Uid);
            if (existingDocument != null)
            {
                _acceptedDocuments.Remove(existingDocument);
            }

            _acceptedDocuments.Add(document);
        }

        /// <summary>
        /// Inserts a new key or overwrites an existing value; a null key throws from Dictionary.
        /// </summary>
        public void AddOrReplaceCustomData(string key, string value)
        {
            if (_fieldsData.ContainsKey(key))
            {
                _fieldsData[key] = value;
                return;
            }

            _fieldsData.Add(key, value);
        }

        /// <summary>
        /// Absent keys are ignored.
        /// </summary>
        public void RemoveCustomData(string key)
        {
            if (_fieldsData.ContainsKey(key))
            {
                _fieldsData.Remove(key);
            }   
        }

        public string GetVisitorType()
        {
            if (_fieldsData.TryGetValue(VisitorTypeIdKey, out var result))
            {
                return result;
            }

            return DefaultVisitorType;
        }

        public void SetVisitorType(string value)
        {
            AddOrReplaceCustomData(VisitorTypeIdKey, value);
        }

        /// <summary>
        /// Clears host, photo, signature, ids, immunization result, fields, documents and screens
        /// to skip; SignatureId, DocumentIdsToSkip and DocumentIdsToSign keep their values.
        /// </summary>
        public void Reset()
        {
            HostId = 0;
            HostFullName = null;

            PhotoBitmap = null;
            Signature = null;

            VisitorId = null;
            GuestId = null;
            QRCode = null;
            IncompleteId = null;

            ImmunizationCertificate = null;

            _fieldsData.Clear();
            _acceptedDocuments.Clear();
            _documentsInformation.Clear();
            _screensToSkip.Clear();
        }

        /// <summary>
        /// Merges into the current state: null sections leave existing values, fields and accepted
        /// documents are added or replaced per key, and IncompleteId is always overwritten, even
        /// with null. Within a present GeneralInformation, VisitorId, GuestId and QRCode are copied
        /// even when null, while PhotoBitmap is taken only when non-null.
        /// </summary>
        public void SetVisitorInfo(VisitorInfoDto? dto)
        {
            if (dto == null)
            {
                return;
            }

            if (dto.VisitInformation != null)
            {
                HostId = dto.VisitInformation.HostId;
                HostFullName = dto.VisitInformation?.HostFullName;
            }

            if (dto.GeneralInformation?.PhotoBitmap != null)
            {
                PhotoBitmap = dto.GeneralInformation.PhotoBitmap;
            }


            // The flag is also passed to AcceptedDocumentConverter for each document; invalid
            // Base64 makes Convert.FromBase64String throw FormatException.
            var hasBase64 = !string.IsNullOrEmpty(dto.AcceptedDocuments?.SignatureBase64);

            if (hasBase64)
            {
                Signature = Convert.FromBase64String(dto.AcceptedDocuments.SignatureBase64);
            }

            if (dto.GeneralInformation?.FieldsData != null)
            {
                foreach (var (key, value) in dto.GeneralInformation.FieldsData)
                {
                    AddOrReplaceCustomData(key, value);
                }
            }

            if (dto.GeneralInformation != null)
            {
                VisitorId = dto.GeneralInformation.VisitorId;
                GuestId = dto.GeneralInformation.GuestId;
                QRCode = dto.GeneralInformation.QRCode;
            }

            if (dto.AcceptedDocuments?.Documents != null)
            {
                foreach (var document in dto.AcceptedDocuments?.Documents!)
                {
                    AddOrReplaceAcceptedDocuments(AcceptedDocumentConverter.Convert(document, hasBase64));
                }
            }

            IncompleteId = dto.IncompleteId;
        }

        /// <summary>
        /// Builds the outgoing DTO from the visitor plus the caller's site and hardware
        /// identifiers. FieldsData is copied into a new dictionary, while Documents stays a lazy
        /// projection over the live list. Only HostId is sent from the host details.
        /// </summary>
        public static VisitorInfoDto ToVisitorInfoDto(Guid customerId, Guid siteId, int internalSiteId, VisitorInfo visitorInfo, string hardwareId)
        {
            var signedDocs = visitorInfo.AcceptedDocuments?.Any(x => x.IsSigned) ?? false;
            var hasSignature = visitorInfo.Signature != null;

            var visitInformation = new VisitInformationDto
            {
                HostId = visitorInfo.HostId
            };

            var generalInformation = new GeneralInformationDto
            {
                FieldsData = visitorInfo.FieldsData.ToDictionary(x => x.Key, y => y.Value),
                ImmunizationStatus = visitorInfo.ImmunizationCertificate?.ToDto(),
                VisitorId = visitorInfo.VisitorId,
                GuestId = visitorInfo.GuestId,
                QRCode = visitorInfo.QRCode,
                PhotoBitmap = visitorInfo.PhotoBitmap
            };

            // The signature is sent only alongside at least one signed document: a visitor with a
            // Signature whose documents all have IsSigned false gets a null SignatureBase64.
            var acceptedDocuments = new AcceptedDocumentsDto
            {
                SignatureBase64 = hasSignature && signedDocs
                    ? Convert.ToBase64String(visitorInfo.Signature!)
                    : null,
                Documents = visitorInfo.AcceptedDocuments?.Select(AcceptedDocument.ToAcceptedDocumentDto)
            };

            return new VisitorInfoDto
            {
                CustomerId = customerId,
                SiteId = siteId,
                InternalSiteId = internalSiteId,
                HardwareId = hardwareId,
                VisitInformation = visitInformation,
                GeneralInformation = generalInformation,
                AcceptedDocuments = acceptedDocuments,
                IncompleteId = visitorInfo.IncompleteId
            };
        }
    }
}
