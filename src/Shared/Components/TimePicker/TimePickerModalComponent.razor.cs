/*
 * Code-behind for the time picker modal that adds only an injected localizer for its markup.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace zalsaRel.SignInApp.WebApp.Shared.Components.TimePicker
{
    public partial class TimePickerModalComponent : TimePickerModalComponentBase
    {
        [Inject] private IStringLocalizer L10N { get; set; } = null!;
    }
}
