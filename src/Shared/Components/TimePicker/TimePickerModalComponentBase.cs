/*
 * Modal body that lets the user choose an hour, a minute and, for 12-hour formats, AM or PM, then
 * closes with the chosen time on today's date. OnInitialized builds the option lists once and
 * preselects them from the incoming Value. The change handlers update the selected fields, and
 * OnOk turns them back into a 24-hour time through GetResult. Closing without OK returns a
 * cancelled result.
 */
using Blazored.Modal;
using Blazored.Modal.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace zalsaRel.SignInApp.WebApp.Shared.Components.TimePicker
{
    public class TimePickerModalComponentBase : ComponentBase
    {
        [CascadingParameter]
        private BlazoredModalInstance ModalInstance { get; set; } = null!;

        [Parameter]
        public DateTime? Value { get; set; }

        [Parameter]
        public string? Placeholder { get; set; }

        protected List<SelectComponentOptionModel> Hours { get; set; } = new List<SelectComponentOptionModel>(0);

        protected List<SelectComponentOptionModel> Minutes { get; set; } = new List<SelectComponentOptionModel>(0);

        protected List<SelectComponentOptionModel> AmPm { get; set; } = new List<SelectComponentOptionModel>(0);

        /// <summary>
        /// True when TimeFormat contains the AM/PM designator "tt". This gives the hour list 12
        /// entries and turns on the AM/PM list.
        /// </summary>
        protected bool Is12HourClock => TimeFormat.Contains("tt");

        protected bool IsPMSelected { get; set; }

        /// <summary>
        /// The hour as a list index, 0 to 11 in 12-hour mode or 0 to 23 otherwise. It stays null
        /// until a value is given or chosen.
        /// </summary>
        protected double? SelectedHour { get; set; }

        protected double? SelectedMinute { get; set; }

        [Parameter]
        public string TimeFormat { get; set; } = "hh tt";

        [Parameter]
        public string TimeSeparator { get; set; } = ":";

        protected override void OnInitialized()
        {
            SetHours();
            SetMinutes();

            if (Is12HourClock) SetAmPm();
        }

        protected async Task OnClose(MouseEventArgs args)
        {
            await ModalInstance.CloseAsync(ModalResult.Cancel());
        }

        protected async Task OnOk(MouseEventArgs args)
        {
            await ModalInstance.CloseAsync(ModalResult.Ok(GetResult()));
        }

        /// <summary>
        /// Keys are the integer strings built in SetHours and SetMinutes, so parsing one gives back
        /// its list index.
        /// </summary>
        protected void OnChangeHour(string value) => SelectedHour = double.Parse(value);

        protected void OnChangeMinute(string value) => SelectedMinute = double.Parse(value);

        protected void OnChangeAmPm(string value) => IsPMSelected = value == "PM";

        private void SetHours()
        {
            int? currentHour = Value?.Hour;
            SelectedHour = GetHourByTimeFormat(currentHour);

            var numberOfHours = Is12HourClock ? 12 : 24;

            for (var i = 0; i < numberOfHours; i++)
            {
                DateTime date = DateTime.Now.Date.AddHours(i);
                var formattedHour = date.ToString(TimeFormat, CultureInfo.InvariantCulture);

                // Each label is the formatted hour cut at the first TimeSeparator. With "hh:mm
                // tt", hour 0 renders "12:00 AM" and shows "12"; with "HH:mm", hour 13 shows "13".
                Hours.Add(new SelectComponentOptionModel
                {
                    Key = i.ToString(),
                    Value = formattedHour[..formattedHour.IndexOf(TimeSeparator)],
                    IsSelected = SelectedHour == i
                });
            }
        }

        private void SetMinutes()
        {
            int? currentMinute = Value?.Minute;
            SelectedMinute = currentMinute;

            for (var i = 0; i < 60; i++)
            {
                Minutes.Add(new SelectComponentOptionModel
                {
                    Key = i.ToString(),
                    Value = i.ToString(),
                    IsSelected = SelectedMinute == i
                });
            }
        }

        private void SetAmPm()
        {
            // A null Value makes the lifted comparison false, so AM is preselected.
            IsPMSelected = Value?.Hour >= 12;

            AmPm.Add(new SelectComponentOptionModel { Key = "AM", Value = "AM", IsSelected = IsPMSelected == false });
            AmPm.Add(new SelectComponentOptionModel { Key = "PM", Value = "PM", IsSelected = IsPMSelected == true });
        }

        private double? GetHourByTimeFormat(double? hour)
        {
            if (hour == null) return null;

            if (Is12HourClock)
            {
                // Maps a 24-hour value to the 12-hour list index, for example 15 to 3, and both 0
                // and 12 to 0, the entry labelled "12".
                return hour.Value >= 12 ? hour.Value - 12 : hour;
            }
            else
            {
                return hour;
            }
        }

        private double GetHourIn24Format(double? hour)
        {
            hour ??= 0;

            if (Is12HourClock)
            {
                // Reverses that mapping: index 3 with PM gives 15, and index 0 with PM gives 12
                // for noon.
                return IsPMSelected != true ? hour.Value : hour.Value + 12;
            }
            else
            {
                return hour.Value;
            }
        }

        private DateTime? GetResult()
        {
            // The result is null only when neither part was chosen. Otherwise a missing hour or
            // minute counts as 0, so choosing just 30 minutes in 24-hour mode yields 00:30 today.
            if (SelectedHour == null && SelectedMinute == null) return null;

            return DateTime.Now.Date.AddHours(GetHourIn24Format(SelectedHour)).AddMinutes(SelectedMinute ?? 0);
        }
    }
}
