/*
 * Renders a yes/no answer as two buttons with localized text. The "selected" class is applied only
 * after an answer has been given, which is tracked by IsDirty. Example: IsDirty false shows
 * neither button selected even though IsChecked defaults to false. IsDirty true with IsChecked
 * false selects No. Each click passes its answer to OnClick.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Components.Sectional.Questionnaire;

public class YesNo : YesNoBase
{
    [Inject] private IStringLocalizer L10N { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if (Model is not null)
        {
            var id = Guid.NewGuid();

            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "yes-no-selector");

            __builder.OpenElement(2, "button");
            // Type "button" keeps a click from submitting an enclosing form.
            __builder.AddAttribute(3, "type", "button");
            __builder.AddAttribute(4, "id", id);
            __builder.AddAttribute(5, "class", Model.IsDirty && Model.IsChecked ? "selected" : string.Empty);
            // The lambda fixes the answer each button sends: true for Yes, false for No.
            __builder.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnClick(true)));
            __builder.AddContent(7, L10N["word_yes"]);
            __builder.CloseElement();

            __builder.AddMarkupContent(8, "\r\n        ");
            __builder.OpenElement(9, "button");
            __builder.AddAttribute(10, "type", "button");
            __builder.AddAttribute(11, "id", id);
            __builder.AddAttribute(12, "class", Model.IsDirty && !Model.IsChecked ? "selected" : string.Empty);
            __builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnClick(false)));
            __builder.AddContent(14, L10N["word_no"]);
            __builder.CloseElement();

            __builder.CloseElement();
        }
    }
}
