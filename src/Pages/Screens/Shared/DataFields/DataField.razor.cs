/*
 * Renders one labelled form field and picks the input component from the runtime type of the
 * model. The wrapper div and the label both carry the same scope attribute. A click anywhere in
 * the wrapper is forwarded with the field id. After each input comes a validation message bound to
 * that model's Value, with whitespace markup placed between the two.
 */
using zalsaRel.SignInApp.WebApp.Pages.Screens.Shared.DataFields.Models;
using Microsoft.AspNetCore.Components;
using System;
using System.Linq.Expressions;
using zalsaRel.SignInApp.WebApp.Application.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.Shared.DataFields;

public class DataField : DataFieldBase
{
    /// <summary>
    /// Added as a value-less attribute on the wrapper and the label, so both elements carry the
    /// same scope marker.
    /// </summary>
    private const string CssScope = "b-3mz6i0fq3f";
    private const string Spacing = "\r\n            ";

    [Inject]
    private IStringLocalizer L10N { get; set; }

    /// <summary>
    /// Sequence numbers are fixed per source position, and each branch has its own range. A
    /// validation message uses two numbers, the component and its For attribute, so the text branch
    /// takes 9 to 14 and the next starts at 15. Reusing numbers across branches would confuse
    /// render diffing.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "data-field");
        builder.AddAttribute(2, "onclick",
            EventCallback.Factory.Create<MouseEventArgs>(this, () => OnClick(Model.FieldId)));
        builder.AddAttribute(3, CssScope);

        builder.OpenElement(4, "label");
        builder.AddAttribute(5, "for", Model.FieldId);
        builder.AddAttribute(6, CssScope);
        builder.AddContent(7, Model.LabelText);
        builder.AddContent(8, Model.Asterisk);
        builder.CloseElement();

        // A model type that matches no case renders only the label, with no input and no message.
        switch (Model)
        {
            case TextFieldModel textField:
                builder.OpenComponent<TextDataField>(9);
                builder.AddAttribute(10, "CssClass", CssClass);
                builder.AddAttribute(11, "Model", textField);
                builder.CloseComponent();
                builder.AddMarkupContent(12, Spacing);
                AddValidationMessage<string>(builder, 13, () => textField.Value);
                break;
            case DropdownFieldModel dropdownField:
                builder.OpenComponent<DropdownDataField>(15);
                builder.AddAttribute(16, "CssClass", CssClass);
                builder.AddAttribute(17, "Model", dropdownField);
                builder.CloseComponent();
                builder.AddMarkupContent(18, Spacing);
                AddValidationMessage<string>(builder, 19, () => dropdownField.Value);
                break;
            case DateTimeFieldModel dateField:
                builder.OpenComponent<DateDataField>(21);
                builder.AddAttribute(22, "CssClass", CssClass);
                builder.AddAttribute(23, "Model", dateField);
                builder.CloseComponent();
                builder.AddMarkupContent(24, Spacing);
                AddValidationMessage<DateTime?>(builder, 25, () => dateField.Value);
                break;
            case EmailFieldModel emailField:
                builder.OpenComponent<EmailDataField>(27);
                builder.AddAttribute(28, "CssClass", CssClass);
                builder.AddAttribute(29, "Model", emailField);
                builder.CloseComponent();
                builder.AddMarkupContent(30, Spacing);
                AddValidationMessage<string>(builder, 31, () => emailField.Value);
                break;
            case TimePickerFieldModel timeField:
                builder.OpenComponent<TimeDataField>(33);
                builder.AddAttribute(34, "CssClass", CssClass);
                builder.AddAttribute(35, "Model", timeField);
                builder.CloseComponent();
                builder.AddMarkupContent(36, Spacing);
                AddValidationMessage<DateTime?>(builder, 37, () => timeField.Value);
                break;
        }

        builder.CloseElement();
    }

    /// <summary>
    /// Opens the message component at sequence and sets its For expression at sequence + 1, which
    /// is why callers leave a gap after the number they pass.
    /// </summary>
    private static void AddValidationMessage<TValue>(RenderTreeBuilder builder, int sequence,
        Expression<Func<TValue>> forExpression)
    {
        builder.OpenComponent<CustomValidationMessage<TValue>>(sequence);
        builder.AddAttribute(sequence + 1, "For", forExpression);
        builder.CloseComponent();
    }
}
