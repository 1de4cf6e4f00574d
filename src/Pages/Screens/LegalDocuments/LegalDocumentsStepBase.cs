using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;
using zalsaRel.SignInApp.WebApp.Application.Validators;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments;

/// <summary>
/// Legal documents screen moved by the layout's buttons: Accept, Accept and sign and Decline are
/// reported as clicks, Next and Previous as screen moves.
/// </summary>
public class LegalDocumentsStepBase : ComponentBase, IDisposable
{
    [Inject] protected LegalDocumentsStepViewModel ViewModel { get; set; }
    [Inject] protected IContentPageNavigation LayoutEvents { get; set; }
    protected EditContext EditContext { get; private set; }

    protected override void OnInitialized()
    {
        // One form context over the active-document wrapper serves every document shown.
        EditContext = new EditContext(ViewModel.ActiveDocumentModel);

        LayoutEvents.OnButtonClicked += OnButtonClickedAsync;
        LayoutEvents.OnNextScreen += OnNextScreenAsync;
        LayoutEvents.OnPreviousScreen += OnPreviousAsync;

        ViewModel.Load(new EditContextValidator(EditContext));
    }

    public void Dispose()
    {
        LayoutEvents.OnButtonClicked -= OnButtonClickedAsync;
        LayoutEvents.OnNextScreen -= OnNextScreenAsync;
        LayoutEvents.OnPreviousScreen -= OnPreviousAsync;
    }

    private Task OnButtonClickedAsync(LayoutButtonType button)
    {
        return InvokeAsync(async () =>
        {
            switch (button)
            {
                case LayoutButtonType.Accept:
                    ViewModel.OnAccept();
                    break;
                case LayoutButtonType.AcceptAndSign:
                    await ViewModel.OnAcceptAndSign();
                    break;
                case LayoutButtonType.Decline:
                    await ViewModel.OnDecline();
                    break;
            }

            StateHasChanged();
        });
    }

    // Next is offered on an optional document that needs no signature: it accepts the document.
    private Task OnNextScreenAsync()
    {
        return InvokeAsync(() =>
        {
            ViewModel.OnAccept();
            StateHasChanged();
        });
    }

    private Task OnPreviousAsync()
    {
        return InvokeAsync(() =>
        {
            ViewModel.OnPrevious();
            StateHasChanged();
        });
    }
}
