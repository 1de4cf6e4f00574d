/*
 * Hosts the additional-info screen. It builds an EditContext over the view model's data fields and
 * gives the view model a validator over that context. Until it is disposed, it forwards the page's
 * Previous and Next events to the view model on the render context.
 */
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;
using zalsaRel.SignInApp.WebApp.Application.Validators;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.AdditionalInfo;

/// <summary>
/// As VisitorDetailsStepBase, over the additional-info view model.
/// </summary>
public class AdditionalInfoStepBase : ComponentBase, IDisposable
{
    [Inject] protected AdditionalInfoStepViewModel ViewModel { get; set; }
    [Inject] protected IContentPageNavigation LayoutEvents { get; set; }
    protected EditContext EditContext { get; private set; }

    protected override void OnInitialized()
    {
        // The context must exist before Load, which receives a validator that wraps it.
        EditContext = new EditContext(ViewModel.DataFields);
        ViewModel.Load(new EditContextValidator(EditContext));
        LayoutEvents.OnPreviousScreen += OnPreviousAsync;
        LayoutEvents.OnNextScreen += OnNextScreenAsync;
    }

    public void Dispose()
    {
        LayoutEvents.OnPreviousScreen -= OnPreviousAsync;
        LayoutEvents.OnNextScreen -= OnNextScreenAsync;
    }

    private Task OnPreviousAsync() => InvokeAsync(() => ViewModel.OnPrevious());

    private Task OnNextScreenAsync() => InvokeAsync(() => ViewModel.OnNext());
}
