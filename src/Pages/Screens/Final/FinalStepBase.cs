using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.Final
{
    /// <summary>
    /// Completes the visit with the backend once, when the screen opens.
    /// </summary>
    public class FinalStepBase : ComponentBase
    {
        [Inject] protected FinalStepViewModel ViewModel { get; set; } = default!;

        protected override Task OnInitializedAsync() => ViewModel.Load();
    }
}
