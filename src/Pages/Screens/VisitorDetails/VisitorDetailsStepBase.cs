using System;
using System.Threading.Tasks;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;
using zalsaRel.SignInApp.WebApp.Application.Validators;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.VisitorDetails;

/// <summary>
/// Details screen moved by the layout's shared back and next buttons instead of buttons of its own.
/// </summary>
public class VisitorDetailsStepBase : ComponentBase, IDisposable
{
    [Inject] protected VisitorDetailsStepViewModel ViewModel { get; set; }
    [Inject] protected IContentPageNavigation LayoutEvents { get; set; }
    protected EditContext EditContext { get; private set; }

    protected override void OnInitialized()
    {
        // The EditContext wraps DataFields before Load, so the validator and the form share one
        // context.
        EditContext = new EditContext(ViewModel.DataFields);
        ViewModel.Load(new EditContextValidator(EditContext));
        // These handlers live on a shared navigation service. Dispose must remove them, or
        // instances that are gone would keep reacting to the buttons.
        LayoutEvents.OnPreviousScreen += OnPreviousAsync;
        LayoutEvents.OnNextScreen += OnNextScreenAsync;
    }

    #region IDisposable
    public void Dispose()
    {
        LayoutEvents.OnPreviousScreen -= OnPreviousAsync;
        LayoutEvents.OnNextScreen -= OnNextScreenAsync;
    }
    #endregion

    #region Layout Events
    private Task OnPreviousAsync()
    {
        // Invoke method allows us to have an instance lock. Ensures that the operations are done one at a time
        return InvokeAsync(() => ViewModel.OnPrevious());
    }
    private Task OnNextScreenAsync()
    {
        // Invoke method allows us to have an instance lock. Ensures that the operations are done one at a time
        return InvokeAsync(() => ViewModel.OnNext());
    }
    #endregion
}
