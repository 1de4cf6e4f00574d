/*
 * An email field model with a string value, where null or empty means no value. The attribute on
 * Value checks it with the email validator under the required flag.
 */
using System.Collections.Generic;
using zalsaRel.SignInApp.WebApp.Pages.Screens.Shared.DataFields.Validations;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.Shared.DataFields.Models;

public class EmailFieldModel : DataFieldModel
{
    public override DataFieldType Type { get; } = DataFieldType.Email;

    public override bool HasValue => !string.IsNullOrEmpty(Value);

    [DataFieldValidation]
    public string? Value { get; set; }

    public EmailFieldModel(string fieldId, string screenId, string labelText,
        IEnumerable<string>? applicableVisitorTypes) : base(fieldId, screenId, labelText,
        applicableVisitorTypes)
    {
    }
}
