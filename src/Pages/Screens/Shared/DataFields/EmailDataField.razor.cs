/*
 * Injects a string localizer into the EmailDataField component's partial class.
 */
using Microsoft.Extensions.Localization;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.Shared.DataFields;

public partial class EmailDataField
{
    [Inject]
    private IStringLocalizer L10N { get; set; }
}
