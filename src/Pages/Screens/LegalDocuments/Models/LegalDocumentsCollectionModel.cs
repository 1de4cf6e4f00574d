/*
 * Holds the list of legal documents, which starts empty rather than null.
 */
using System.Collections.Generic;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models;

public class LegalDocumentsCollectionModel
{
    public IList<LegalDocumentModel> Documents { get; set; } = new List<LegalDocumentModel>(0);
}
