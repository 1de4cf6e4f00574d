using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using zalsaRel.SignInApp.WebApp.Pages.Screens.HostSelection.Models;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.HostSelection
{
    /// <summary>
    /// Lists hosts with picture, name and division; a click picks the host.
    /// </summary>
    public partial class HostsComponent
    {
        [Parameter] public IEnumerable<HostModel> Hosts { get; set; }

        [Parameter] public EventCallback<HostModel> OnSelectedHost { get; set; }
    }
}
