/*
 * A date field model holding a nullable DateTime, where null means nothing was entered. The
 * attribute on Value checks it with the date validator under the required flag.
 */
using System;
using zalsaRel.SignInApp.WebApp.Pages.Screens.Shared.DataFields.Validations;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.Shared.DataFields.Models;

public class DateTimeFieldModel : DataFieldModel
{
    public override DataFieldType Type { get; } = DataFieldType.Date;

    public override bool HasValue => Value.HasValue;

    [DataFieldValidation]
    public DateTime? Value { get; set; }

    public DateTimeFieldModel(string fieldId, string screenId, string labelText,
        System.Collections.Generic.IEnumerable<string> applicableVisitorTypes) : base(fieldId, screenId, labelText,
        applicableVisitorTypes)
    {
    }
}
