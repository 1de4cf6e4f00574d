/*
 * Code-behind for the select component that adds only an injected localizer for its markup.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace zalsaRel.SignInApp.WebApp.Shared.Components
{
    public partial class SelectComponent : SelectComponentBase
    {
        [Inject] private IStringLocalizer L10N { get; set; } = null!;
    }
}
