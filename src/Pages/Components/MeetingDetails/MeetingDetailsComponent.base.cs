/*
 * Meeting details component base, whose view model is passed in as an optional parameter.
 */
using Microsoft.AspNetCore.Components;


namespace zalsaRel.SignInApp.WebApp.Pages.Components.MeetingDetails
{
    public class MeetingDetailsComponentBase : ComponentBase
    {
        [Parameter]
        public MeetingDetailsViewModel? ViewModel { get; set; }
    }
}
