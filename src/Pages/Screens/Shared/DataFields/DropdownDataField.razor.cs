/*
 * Injects a string localizer into the DropdownDataField component's partial class.
 */
using Microsoft.Extensions.Localization;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.Shared.DataFields;

public partial class DropdownDataField
{
    [Inject]
    private IStringLocalizer L10N { get; set; }
}
