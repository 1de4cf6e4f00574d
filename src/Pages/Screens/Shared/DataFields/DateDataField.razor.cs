/*
 * Injects a string localizer into the DateDataField component's partial class.
 */
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor.Calendars;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.Shared.DataFields;

public partial class DateDataField
{
    [Inject]
    private IStringLocalizer L10N { get; set; }
}
