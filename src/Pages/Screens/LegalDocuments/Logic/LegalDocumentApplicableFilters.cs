/*
 * Predicates that decide whether a legal document applies to the current flow type, visitor type,
 * language, skip list and sign list. Each one returns false for a null document. They differ in
 * how a missing list is treated. An empty language list or skip list lets the document through,
 * and a null sign list makes it signable. A null or empty visitor type list excludes the document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Logic
{
    public static class LegalDocumentApplicableFilters
    {
        public static bool IsApplicableFlowType(LegalDocumentModel legalDocument, string flowType)
        {
            if (legalDocument == null) return false;
            // An unparsable flow type string yields false. This TryParse overload is
            // case-sensitive and also accepts numeric strings such as "1".
            return Enum.TryParse<LegalDocumentFlowType>(flowType, out var toDisplayFlowType) &&
                   legalDocument.FlowType == toDisplayFlowType;
        }

        public static bool IsApplicableVisitorType(LegalDocumentModel legalDocument, string visitorType)
        {
            if (legalDocument == null) return false;
            if (string.IsNullOrEmpty(visitorType)) return false;

            return legalDocument.ApplicableVisitorTypes != null &&
                   legalDocument.ApplicableVisitorTypes.Any(x => string.Equals(x, visitorType, StringComparison.OrdinalIgnoreCase));
        }

        public static bool IsApplicableLanguage(LegalDocumentModel legalDocument, string language)
        {
            if (legalDocument == null) return false;
            // A document with no language restrictions applies to every language.
            if (legalDocument.ApplicableLanguages != null && legalDocument.ApplicableLanguages.Any())
            {
                return legalDocument.ApplicableLanguages.Any(x => string.Equals(x, language, StringComparison.OrdinalIgnoreCase));
            }
            return true;
        }

        public static bool IsApplicableIdentifier(LegalDocumentModel legalDocument, IReadOnlyList<Guid> documentIdsToSkip)
        {
            if (legalDocument == null) return false;

            if (documentIdsToSkip == null || !documentIdsToSkip.Any())
            {
                return true;
            }

            // Skip list: a document whose Uid appears here is filtered out.
            return !documentIdsToSkip.Contains(legalDocument.Uid);
        }

        public static bool IsApplicableToSign(LegalDocumentModel legalDocument, IReadOnlyList<Guid> documentIdsToSign)
        {
            if (legalDocument == null) return false;

            //If documentIdsToSign is null, the dto does not contains the documents to sign and all legal documents returned from the dto are signable
            if (documentIdsToSign == null)
            {
                return true;
            }

            // An empty, non-null list makes no document signable, unlike null, which makes every
            // document signable.
            return documentIdsToSign.Contains(legalDocument.Uid);
        }
    }
}
