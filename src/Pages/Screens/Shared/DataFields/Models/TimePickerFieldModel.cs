/*
 * A time field model that stores the time inside a nullable DateTime. Only its hours and minutes
 * are written back out, and validation uses the date validator with the required flag.
 */
using System;
using zalsaRel.SignInApp.WebApp.Pages.Screens.Shared.DataFields.Validations;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.Shared.DataFields.Models;

public class TimePickerFieldModel : DataFieldModel
{
    public override DataFieldType Type { get; } = DataFieldType.Time;

    public override bool HasValue => Value.HasValue;

    [DataFieldValidation]
    public DateTime? Value { get; set; }

    public TimePickerFieldModel(string fieldId, string screenId, string labelText,
        System.Collections.Generic.IEnumerable<string> applicableVisitorTypes) : base(fieldId, screenId, labelText,
        applicableVisitorTypes)
    {
    }
}
