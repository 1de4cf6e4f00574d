// Stand-in for SfDatePicker of the Syncfusion.Blazor package (not served here): only the members this app calls.
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Syncfusion.Blazor.Calendars;

/// <summary>
/// Shows the value formatted with Format; the popup is a native date input, shown by Show() and
/// hidden by FocusOut(). TValue is DateTime or DateTime?.
/// </summary>
public partial class SfDatePicker<TValue>
{
    private bool _open;

    [Parameter] public TValue? Value { get; set; }

    [Parameter] public string? Placeholder { get; set; }

    /// <summary>A .NET date format; the current culture's short date when unset.</summary>
    [Parameter] public string? Format { get; set; }

    [Parameter] public string? CssClass { get; set; }

    [Parameter] public bool ShowClearButton { get; set; } = true;

    /// <summary>The popup has no today button, so this changes nothing.</summary>
    [Parameter] public bool ShowTodayButton { get; set; } = true;

    /// <summary>When false the text cannot be typed, only picked.</summary>
    [Parameter] public bool AllowEdit { get; set; } = true;

    [Parameter] public RenderFragment? ChildContent { get; set; }

    internal DatePickerEvents<TValue>? Events { get; set; }

    private DateTime? Date => Value is DateTime date ? date : null;

    private string? Text => Date?.ToString(Format ?? "d", CultureInfo.CurrentCulture);

    public void Show()
    {
        _open = true;
        StateHasChanged();
    }

    public void FocusOut()
    {
        _open = false;
        StateHasChanged();
    }

    private Task OnFocus(FocusEventArgs args) => Events?.Focus.InvokeAsync(args) ?? Task.CompletedTask;

    private Task OnPick(ChangeEventArgs args) =>
        SetAsync(DateTime.TryParseExact(args.Value as string, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : null);

    private Task SetAsync(DateTime? date)
    {
        Value = date is DateTime value ? (TValue)(object)value : default;
        return Events?.ValueChange.InvokeAsync(new ChangedEventArgs<TValue> { Value = Value }) ?? Task.CompletedTask;
    }
}
