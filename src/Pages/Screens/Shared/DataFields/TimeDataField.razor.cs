/*
 * Renders a clearable time picker whose placeholder, value, CSS class, format and separator come
 * from the inherited model and settings, and passes each picked time to the inherited OnChange
 * handler.
 */
using System;
using zalsaRel.SignInApp.WebApp.Shared.Components.TimePicker;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.Shared.DataFields;
public class TimeDataField : TimeDataFieldBase
    {
        [Inject]
        private IStringLocalizer L10N { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TimePickerComponent>(0);
            // Model.Asterisk is appended right after the label text with no separator.
            builder.AddAttribute(1, "Placeholder", Model.LabelText + Model.Asterisk);
            builder.AddAttribute(2, "ShowClearButton", true);
            builder.AddAttribute(3, "Value", Model.Value);
            builder.AddAttribute(4, "CssClass", CssClass);
            builder.AddAttribute(5, "TimeFormat", Format);
            builder.AddAttribute(6, "TimeSeparator", TimeSeparator);
            // The callback is typed DateTime?, so null is a possible value, such as after the
            // clear button is used.
            builder.AddAttribute(7, "OnChange", EventCallback.Factory.Create<DateTime?>(this, OnChange));
            builder.CloseComponent();
        }
    }
