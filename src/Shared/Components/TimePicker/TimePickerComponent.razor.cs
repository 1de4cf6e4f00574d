/*
 * Code-behind for the time picker that adds only an injected localizer for its markup.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace zalsaRel.SignInApp.WebApp.Shared.Components.TimePicker
{
    public partial class TimePickerComponent : TimePickerComponentBase
    {
        [Inject] private IStringLocalizer L10N { get; set; } = null!;
    }
}
