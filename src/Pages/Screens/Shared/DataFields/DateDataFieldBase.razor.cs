/*
 * Backs a date picker field. The current UI culture's short date pattern is read once at
 * initialization as the format. A change stores the picked date, marks the model dirty, notifies
 * the cascaded EditContext for Value so validation reruns, and takes focus off the picker.
 * Focusing the field opens the picker.
 */
using zalsaRel.SignInApp.WebApp.Pages.Screens.Shared.DataFields.Models;
using Syncfusion.Blazor.Calendars;
using System.Globalization;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.Shared.DataFields;

public class DateDataFieldBase : ComponentBase
{
    [CascadingParameter]
    private EditContext EditContext { get; set; }
    [Parameter]
    public DateTimeFieldModel Model { get; set; }
    [Parameter]
    public string CssClass { get; set; }

    protected SfDatePicker<DateTime?> DateObject { get; set; }

    protected string Format { get; set; }

    protected override void OnInitialized()
    {
        Format = CultureInfo.CurrentUICulture.DateTimeFormat.ShortDatePattern;
    }

    protected void OnChange(ChangedEventArgs<DateTime?> args)
    {
        Model.Value = args.Value;
        Model.IsDirty = true;
        EditContext.NotifyFieldChanged(new FieldIdentifier(Model, "Value"));
        DateObject.FocusOut();
    }

    protected void OnFocus(FocusEventArgs args)
    {
        DateObject?.Show();
    }
}
