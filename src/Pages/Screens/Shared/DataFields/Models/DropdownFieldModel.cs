/*
 * A dropdown model whose selection is a string and whose options come as a map at construction.
 * HasValue counts any non-empty string, zero-width spaces included, while validation trims those
 * away first.
 */
using System;
using System.Collections.Generic;
using zalsaRel.SignInApp.WebApp.Pages.Screens.Shared.DataFields.Validations;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.Shared.DataFields.Models;

public class DropdownFieldModel : DataFieldModel
{
    public override DataFieldType Type { get; } = DataFieldType.Dropdown;

    public override bool HasValue => !string.IsNullOrEmpty(Value);

    [DataFieldValidation]
    public string? Value { get; set; }

    public IDictionary<string, string?>? Values { get; }

    public DropdownFieldModel(string fieldId, string screenId, string labelText,
        System.Collections.Generic.IEnumerable<string> applicableVisitorTypes,
        IDictionary<string, string>? values) : base(fieldId, screenId, labelText,
        applicableVisitorTypes)
    {
        // A null option map becomes an empty one, so Values is never null after construction.
        Values = values ?? new Dictionary<string, string?>();
    }
}
