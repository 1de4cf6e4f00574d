/*
 * Holds the state shared by every editable field: a fixed id and screen, label, required and
 * read-only flags, a visitor-type filter, and dirty and general-information flags. Each subclass
 * supplies its type, its value and whether a value is present.
 */
using System.Collections.Generic;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.Shared.DataFields.Models;

public abstract class DataFieldModel
{
    public string FieldId { get; }
    public string? Asterisk { get; set; }
    public bool IsRequired { get; set; }
    public bool IsReadonly { get; set; }
    public string ScreenId { get; }
    public abstract DataFieldType Type { get; }
    public string? LabelText { get; set; }
    public abstract bool HasValue { get; }
    public IEnumerable<string>? ApplicableVisitorTypes { get; set; }

    public bool IsDirty { get; set; }
    public bool IsGeneralInformation { get; set; }

    protected DataFieldModel(string fieldId, string screenId, string labelText,
        IEnumerable<string>? applicableVisitorTypes)
    {
        FieldId = fieldId;
        ScreenId = screenId;
        LabelText = labelText;
        ApplicableVisitorTypes = applicableVisitorTypes;
    }
}
