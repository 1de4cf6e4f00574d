/*
 * Renders the PDF screen's zoom controls and the container the viewer is drawn into. The "-" and
 * "+" buttons call the base class's zoom methods, which forward to PdfJsService. The container's
 * id "viewer" is the target that PdfLegalDocumentBase passes to PdfJs.Open, so the two must stay
 * in step.
 */
namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Components.Pdf;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

public class PdfLegalDocument : PdfLegalDocumentBase
{
    [Inject] private IStringLocalizer L10N { get; set; } = default!;

    /// <summary>
    /// Sequence numbers are fixed per position so the renderer can match frames between renders
    /// when it diffs them.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "pdf-legal-document-action-buttons");
        __builder.AddAttribute(2, "b-0gcq1w0ysj");
        __builder.OpenElement(3, "button");
        __builder.AddAttribute(4, "class", "pdf-btn-action");
        // Each click returns the zoom task so the event callback awaits it before re-rendering.
        __builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnDecreaseZoom));
        __builder.AddAttribute(6, "b-0gcq1w0ysj");
        __builder.AddContent(7, "-");
        __builder.CloseElement();
        __builder.AddMarkupContent(8, "\r\n    ");
        __builder.OpenElement(9, "button");
        __builder.AddAttribute(10, "class", "pdf-btn-action pdf-btn-action-increase");
        __builder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnIncreaseZoom));
        __builder.AddAttribute(12, "b-0gcq1w0ysj");
        __builder.AddContent(13, "+");
        __builder.CloseElement();
        __builder.CloseElement();
        // The viewer element is emitted as a constant markup string, so its markup is the same on
        // every render.
        __builder.AddMarkupContent(14, "\r\n<div id=\"viewer\" class=\"pdf-legal-document\" b-0gcq1w0ysj></div>");
    }
}
