/*
 * Calls ViewModel.Load once when the component initializes and leaves rendering to subclasses.
 */
using Microsoft.AspNetCore.Components;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.VisitorSearch;

public class VisitorSearchStepBase : ComponentBase
{
    [Inject] protected VisitorSearchStepViewModel ViewModel { get; set; }

    protected override void OnInitialized()
    {
        ViewModel.Load();
    }
}
