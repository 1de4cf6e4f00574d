/*
 * Renders a quiz answer list as checkboxes, one labelled checkbox per answer. Each change goes to
 * the base class OnChange, which updates the answer model in place. A null or empty list renders
 * nothing.
 */
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections.Quiz;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Components.Sectional.Quiz;

public class MultipleChoice : MultipleChoiceBase
{
    [Inject] private IStringLocalizer L10N { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if (Model is not null && Model.Any())
        {
            foreach (var answer in Model)
            {
                // A fresh id on every render links the label to its checkbox through the for
                // attribute, so the id is not stable between renders.
                var id = Guid.NewGuid();

                __builder.OpenElement(0, "div");
                __builder.AddAttribute(1, "class", "custom-form-control-checkbox choice");
                __builder.AddAttribute(2, "b-xy79peq60v");
                __builder.OpenElement(3, "input");
                __builder.AddAttribute(4, "type", "checkbox");
                __builder.AddAttribute(5, "id", id);
                // An answer shows as ticked only when its Answer is exactly "Y".
                __builder.AddAttribute(6, "checked", answer.Answer == "Y");
                // The lambda captures this iteration's answer, so each checkbox reports its own
                // answer Id along with the event carrying the new checked value.
                __builder.AddAttribute(7, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) => OnChange(e, answer.Id)));
                __builder.AddAttribute(8, "b-xy79peq60v");
                __builder.CloseElement();
                __builder.AddMarkupContent(9, "\r\n            ");
                __builder.OpenElement(10, "label");
                __builder.AddAttribute(11, "for", id);
                __builder.AddAttribute(12, "b-xy79peq60v");
                __builder.AddContent(13, answer.Text);
                __builder.CloseElement();
                __builder.CloseElement();
            }
        }
    }
}
