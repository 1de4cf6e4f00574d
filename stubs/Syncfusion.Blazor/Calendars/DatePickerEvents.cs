// Stand-in for DatePickerEvents of the Syncfusion.Blazor package (not served here): only the members this app calls.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Syncfusion.Blazor.Calendars;

/// <summary>
/// Renders nothing: it hands its callbacks to the enclosing <see cref="SfDatePicker{TValue}"/>.
/// </summary>
public class DatePickerEvents<TValue> : ComponentBase
{
    [CascadingParameter] private SfDatePicker<TValue> Parent { get; set; } = default!;

    [Parameter] public EventCallback<ChangedEventArgs<TValue>> ValueChange { get; set; }

    [Parameter] public EventCallback<FocusEventArgs> Focus { get; set; }

    protected override void OnInitialized() => Parent.Events = this;
}
