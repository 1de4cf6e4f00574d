/*
 * Renders the visitor search screen from VisitorSearchStepViewModel. While a search runs it shows
 * only a spinner. Otherwise it shows a localized header, an email input bound to ViewModel.Email,
 * a validation message when needed, a tooltip link and Skip and Proceed buttons. Each click goes
 * to the view model, which updates shared page state and navigates, and each render reads the view
 * model's properties again.
 */
using zalsaRel.SignInApp.WebApp.Pages.Components;
using zalsaRel.SignInApp.WebApp.Shared.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.VisitorSearch;

public class VisitorSearchStep : VisitorSearchStepBase
{
    /// <summary>
    /// Added as an attribute with no value to every element rendered here, so style rules scoped to
    /// that attribute apply to them.
    /// </summary>
    private const string CssScope = "b-9szyeialy5";

    [Inject]
    private IStringLocalizer L10N { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // While loading, nothing else is rendered, so the input and buttons cannot be used again
        // until OnProceed clears IsLoading.
        if (ViewModel.IsLoading)
        {
            builder.OpenComponent<SpinnerComponent>(0);
            builder.AddAttribute(1, "IsLoading", ViewModel.IsLoading);
            builder.AddAttribute(2, "IsAbsolute", true);
            builder.CloseComponent();
            return;
        }

        builder.OpenComponent<ScreenHeader>(3);
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(header =>
        {
            header.OpenElement(5, "span");
            header.AddAttribute(6, "class", "title");
            header.AddAttribute(7, CssScope);
            // A null TitleLabelId falls back to an empty key, so null is never passed to the
            // localizer.
            header.AddContent(8, L10N[ViewModel.TitleLabelId ?? ""].Value);
            header.CloseElement();
        }));
        builder.CloseComponent();

        builder.OpenElement(9, "div");
        builder.AddAttribute(10, CssScope);

        builder.OpenElement(11, "input");
        builder.AddAttribute(12, "type", "email");
        builder.AddAttribute(13, "class", ViewModel.InputCssClass);
        builder.AddAttribute(14, "placeholder", "example@email.com");
        builder.AddAttribute(15, "value", BindConverter.FormatValue(ViewModel.Email));
        // The binder writes each keystroke into ViewModel.Email. SetUpdatesAttributeName below
        // tells the renderer that this handler updates the input's value, which keeps its diff in
        // step with what the user typed.
        builder.AddAttribute(16, "oninput",
            EventCallback.Factory.CreateBinder(this, value => ViewModel.Email = value, ViewModel.Email));
        builder.SetUpdatesAttributeName("value");
        builder.AddAttribute(17, CssScope);
        builder.CloseElement();

        // IsEmailValid stays true until Proceed has been pressed once, so this message appears
        // only after a submit and then follows each edit.
        if (!ViewModel.IsEmailValid)
        {
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "validation-message");
            builder.AddAttribute(20, CssScope);
            builder.AddContent(21, L10N["validation_error_email"].Value);
            builder.CloseElement();
        }

        builder.OpenElement(22, "div");
        builder.AddAttribute(23, "class", "tooltip_button");
        builder.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ShowTooltip));
        builder.AddAttribute(25, CssScope);
        builder.AddMarkupContent(26, "<span class=\"information-icon\" " + CssScope + "></span>");
        builder.AddContent(27, L10N["visitor_search_tooltip_button_text"].Value);
        builder.CloseElement();

        builder.CloseElement();

        builder.OpenElement(28, "div");
        builder.AddAttribute(29, "class", "btn-container_footer");
        builder.AddAttribute(30, CssScope);

        builder.OpenElement(31, "button");
        builder.AddAttribute(32, "type", "button");
        builder.AddAttribute(33, "class", "btn-light");
        builder.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.OnSkip));
        builder.AddAttribute(35, CssScope);
        builder.AddContent(36, L10N["word_skip"].Value);
        builder.CloseElement();

        builder.OpenElement(37, "button");
        builder.AddAttribute(38, "type", "button");
        builder.AddAttribute(39, "class", "btn-success");
        builder.AddAttribute(40, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.OnProceed));
        builder.AddAttribute(41, CssScope);
        builder.AddContent(42, L10N["word_proceed"].Value);
        builder.CloseElement();

        builder.CloseElement();
    }
}
