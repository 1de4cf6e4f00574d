/*
 * Renders a checkbox question as an input followed by a label showing Model.Text. The box shows
 * Model.IsChecked, and changes go to OnChange in the base class. Nothing is rendered while Model
 * is null.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Components.Sectional.Questionnaire;

public class Checkbox : CheckboxBase
{
    [Inject] private IStringLocalizer L10N { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if (Model is not null)
        {
            // A new Guid each render serves as both the input id and the label's for target, so
            // clicking the text toggles the box.
            var id = Guid.NewGuid();

            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "custom-form-control-checkbox");
            __builder.OpenElement(2, "input");
            __builder.AddAttribute(3, "type", "checkbox");
            __builder.AddAttribute(4, "id", id);
            __builder.AddAttribute(5, "checked", Model.IsChecked);
            __builder.AddAttribute(6, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnChange));
            __builder.CloseElement();
            __builder.AddMarkupContent(7, "\r\n        ");
            __builder.OpenElement(8, "label");
            __builder.AddAttribute(9, "for", id);
            __builder.AddContent(10, Model.Text);
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
