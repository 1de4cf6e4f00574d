/*
 * Holds a sequence of hosts for the host selection screen.
 */
using System.Collections.Generic;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.HostSelection.Models
{
    public class HostSelectionStepModel
    {
        public IEnumerable<HostModel> Hosts { get; set; }
    }
}
