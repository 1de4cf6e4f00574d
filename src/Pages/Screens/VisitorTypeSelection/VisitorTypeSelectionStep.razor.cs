/*
 * Renders the visitor type choice as a two-line localized header and one button for each entry in
 * ViewModel.VisitorTypes. Clicking a button passes that type's Id to OnSelectVisitorType.
 */
using zalsaRel.SignInApp.WebApp.Pages.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.VisitorTypeSelection;

public class VisitorTypeSelectionStep : VisitorTypeSelectionStepBase
{
    /// <summary>
    /// Added as an attribute with no value to every element rendered here, so style rules scoped to
    /// that attribute apply to them.
    /// </summary>
    private const string CssScope = "b-8xcfofmtwi";

    [Inject]
    private IStringLocalizer L10N { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ScreenHeader>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(header =>
        {
            header.OpenElement(2, "span");
            header.AddAttribute(3, CssScope);
            header.AddContent(4, L10N["select_visitor_type_can_i_help_you"].Value);
            header.CloseElement();

            header.OpenElement(5, "span");
            header.AddAttribute(6, CssScope);
            header.AddContent(7, L10N["select_visitor_type_i_am"].Value);
            header.CloseElement();
        }));
        builder.CloseComponent();

        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "visitor-type-selection-container");
        builder.AddAttribute(10, CssScope);

        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "selector");
        builder.AddAttribute(13, CssScope);

        // Sequence numbers 14 to 19 repeat for each item. The lambda captures this iteration's
        // item, so each button selects its own type.
        foreach (var item in ViewModel.VisitorTypes)
        {
            builder.OpenElement(14, "button");
            builder.AddAttribute(15, "class", "btn-selector");
            builder.AddAttribute(16, "type", "button");
            builder.AddAttribute(17, "onclick",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.OnSelectVisitorType(item.Id)));
            builder.AddAttribute(18, CssScope);
            // The label key is built from the Id. For example, "Day Visitor" becomes
            // select_visitor_item_day_visitor.
            builder.AddContent(19, L10N[ViewModel.GetVisitorTypeLabel(item.Id)].Value);
            builder.CloseElement();
        }

        builder.CloseElement();
        builder.CloseElement();
    }
}
