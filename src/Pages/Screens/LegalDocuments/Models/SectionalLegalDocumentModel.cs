/*
 * A document built from an ordered list of mixed sections. When it is converted, only
 * questionnaire and quiz sections contribute data.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models;

public class SectionalLegalDocumentModel : LegalDocumentModel
{
    public override LegalDocumentType DocumentType => LegalDocumentType.Sectional;

    /// <summary>
    /// Validation descends into every section so that the nested question attributes run.
    /// </summary>
    [ValidateComplexType]
    public IList<ILegalDocumentSection> DocumentSections { get; set; } = new List<ILegalDocumentSection>(0);
}
