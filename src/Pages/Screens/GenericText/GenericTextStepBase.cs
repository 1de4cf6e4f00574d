/*
 * Loads the generic text screen's view model once, when the component first initializes.
 */
namespace zalsaRel.SignInApp.WebApp.Pages.Screens.GenericText;

public class GenericTextStepBase : ComponentBase
{
    [Inject] protected GenericTextStepViewModel ViewModel { get; set; }

    protected override void OnInitialized()
    {
        ViewModel.Load();
    }
}
