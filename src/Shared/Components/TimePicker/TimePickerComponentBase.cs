/*
 * An input that shows a time and opens TimePickerModalComponent to edit it, passing its
 * placeholder, value, format and separator by parameter name. A confirmed DateTime result updates
 * Value and raises OnChange. Clearing sets Value to null and raises OnChange with null.
 */
using Blazored.Modal;
using Blazored.Modal.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace zalsaRel.SignInApp.WebApp.Shared.Components.TimePicker
{
    public class TimePickerComponentBase : ComponentBase
    {
        [CascadingParameter]
        public IModalService Modal { get; set; } = null!;

        [Parameter]
        public DateTime? Value { get; set; }

        [Parameter]
        public string Placeholder { get; set; } = null!;

        [Parameter]
        public string? CssClass { get; set; }

        [Parameter]
        public bool IsRequired { get; set; }

        [Parameter]
        public string? Id { get; set; }

        /// <summary>
        /// This format is used both to display the value and by the modal, which builds its hour
        /// list from it and chooses 12- or 24-hour mode by whether it contains "tt".
        /// </summary>
        [Parameter]
        public string TimeFormat { get; set; } = "hh:mm tt";

        [Parameter]
        public bool ShowClearButton { get; set; } = false;

        [Parameter]
        public string TimeSeparator { get; set; } = ":";

        [Parameter]
        public EventCallback<DateTime?> OnChange { get; set; }

        protected async Task OnClick(MouseEventArgs args)
        {
            var parameters = new ModalParameters();
            parameters.Add(nameof(TimePickerModalComponent.Placeholder), Placeholder);
            parameters.Add(nameof(TimePickerModalComponent.Value), Value);
            parameters.Add(nameof(TimePickerModalComponent.TimeFormat), TimeFormat);
            parameters.Add(nameof(TimePickerModalComponent.TimeSeparator), TimeSeparator);

            var result = await Modal.Show<TimePickerModalComponent>(null!, parameters, GetModalOptions()).Result;

            // A cancelled dialog leaves Value untouched. An Ok result whose data is not a DateTime
            // is ignored as well, such as null when the user picked neither hour nor minute.
            if (!result.Cancelled)
            {
                var value = result.Data;

                if (value is DateTime newTime)
                {
                    Value = newTime;
                    await OnChange.InvokeAsync(newTime);
                }
            }
        }

        protected void OnClear(MouseEventArgs args)
        {
            Value = null;
            OnChange.InvokeAsync(null);
        }

        protected string? GetValue()
        {
            // Invariant culture keeps the text the same across user cultures. For 3:05 PM the
            // default format gives "03:05 PM", and a null Value yields null.
            return Value?.ToString(TimeFormat, CultureInfo.InvariantCulture);
        }

        private static ModalOptions GetModalOptions()
        {
            return new ModalOptions
            {
                Class = "time-picker-modal",
                HideCloseButton = false,
                HideHeader = true
            };
        }
    }
}
