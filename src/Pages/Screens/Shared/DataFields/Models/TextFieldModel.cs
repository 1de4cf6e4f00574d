/*
 * A free-text field model; its optional Regex stays with it so validation can test the value
 * against that pattern as well as the required flag.
 */
using System.Collections.Generic;
using zalsaRel.SignInApp.WebApp.Pages.Screens.Shared.DataFields.Validations;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.Shared.DataFields.Models;

public class TextFieldModel : DataFieldModel
{
    public override DataFieldType Type { get; }
    public string? Regex { get; set; }

    public override bool HasValue => !string.IsNullOrEmpty(Value);

    [DataFieldValidation]
    public string? Value { get; set; }

    public TextFieldModel(string fieldId, string screenId, string labelText,
        System.Collections.Generic.IEnumerable<string> applicableVisitorTypes) : base(fieldId, screenId, labelText,
        applicableVisitorTypes)
    {
    }
}
