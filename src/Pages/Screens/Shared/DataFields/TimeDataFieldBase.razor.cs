/*
 * Backs a time picker field. The current UI culture's short time pattern and time separator are
 * read once at initialization and exposed to the markup. A change stores the nullable time in the
 * model, marks it dirty and notifies the cascaded EditContext for Value.
 */
using zalsaRel.SignInApp.WebApp.Pages.Screens.Shared.DataFields.Models;
using System.Globalization;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.Shared.DataFields;

public class TimeDataFieldBase : ComponentBase
{
    [CascadingParameter]
    private EditContext EditContext { get; set; }
    [Parameter]
    public TimePickerFieldModel Model { get; set; }
    [Parameter]
    public string CssClass { get; set; }

    protected string Format { get; set; }
    protected string TimeSeparator { get; set; }

    protected override void OnInitialized()
    {
        Format = CultureInfo.CurrentUICulture.DateTimeFormat.ShortTimePattern;
        TimeSeparator = CultureInfo.CurrentUICulture.DateTimeFormat.TimeSeparator;
    }

    protected void OnChange(DateTime? value)
    {
        Model.Value = value;
        Model.IsDirty = true;
        EditContext.NotifyFieldChanged(new FieldIdentifier(Model, "Value"));
    }
}
