/*
 * Gives the meeting details component an injected string localizer, exposed to its markup as L10N.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace zalsaRel.SignInApp.WebApp.Pages.Components.MeetingDetails
{
    public partial class MeetingDetailsComponent : MeetingDetailsComponentBase
    {
        [Inject] private IStringLocalizer L10N { get; set; } = null!;
    }
}
