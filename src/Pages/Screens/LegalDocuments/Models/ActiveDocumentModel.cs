/*
 * Wraps the current document; [ValidateComplexType] makes validation descend into it so the
 * document's own property attributes run.
 */
using System.ComponentModel.DataAnnotations;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models;

public class ActiveDocumentModel
{
    [ValidateComplexType]
    public LegalDocumentModel Document { get; set; } = default!;
}
