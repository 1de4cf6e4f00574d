/*
 * A base component that, on initialization, hands control to the injected view model's Load and
 * lets Blazor await the returned task.
 */
using System.Threading.Tasks;
using zalsaRel.SignInApp.WebApp.Application.Components;
using Microsoft.AspNetCore.Components;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.ServerInteractions;

public class ServerInteractionsStepBase : ComponentBase
{
    [Inject]
    protected ServerInteractionsViewModel ViewModel { get; set; }

    protected override Task OnInitializedAsync() => ViewModel.Load();
}
