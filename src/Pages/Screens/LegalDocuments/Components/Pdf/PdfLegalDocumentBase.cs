/*
 * Opens a PDF into the "viewer" element through PdfJsService and mirrors the service's load,
 * render and error events onto the page navigation's loading indicator and error screen. A reload
 * is needed whenever Model.FileUrl differs from the URL last opened. OnParametersSet requests a
 * render in that case, and OnAfterRenderAsync performs the open after rendering, when the viewer
 * element is in the DOM. Service handlers are attached in OnInitialized and detached in
 * DisposeAsync.
 */
using zalsaRel.SignInApp.WebApp.Application.Clients.Backend;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models;
using zalsaRel.SignInApp.WebApp.Application.Services;
using Microsoft.AspNetCore.Components;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Components.Pdf;

public class PdfLegalDocumentBase : ComponentBase, IAsyncDisposable
{
    [Inject] protected PdfJsService PdfJs { get; set; } = default!;
    [Inject] protected BackendUrl BackendUrl { get; set; } = default!;
    [Inject] protected IContentPageNavigation Navigation { get; set; } = default!;

    [Parameter] public PdfLegalDocumentModel Model { get; set; } = default!;

    /// <summary>
    /// Null until a document has been opened. A first model whose FileUrl is null therefore never
    /// triggers a load.
    /// </summary>
    private string? _previousFileUrl;

    protected override void OnInitialized()
    {
        UpdateEventListeners(true);
    }

    protected override void OnParametersSet()
    {
        // Sets the layout's maximum width to 640 on every parameter set.
        ContentPageViewModel.ChangeLayoutMaxWidth(640);

        if (ShouldReloadDocument())
        {
            StateHasChanged();
        }
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Opening after render ensures the container with id "viewer" exists before the script
        // draws into it.
        if (ShouldReloadDocument())
        {
            await ReloadDocumentAsync();
        }
    }

    protected Task OnIncreaseZoom()
    {
        return PdfJs.IncreaseZoom();
    }

    protected Task OnDecreaseZoom()
    {
        return PdfJs.DecreaseZoom();
    }

    public async ValueTask DisposeAsync()
    {
        await PdfJs.DisposeAsync();
        UpdateEventListeners(false);
    }

    private async Task ReloadDocumentAsync()
    {
        // The backend file URL is rewritten to its proxy form before being handed to the viewer.
        var url = BackendUrl.ToFileProxyUrl(Model.FileUrl);
        await PdfJs.Open(url, "viewer");
        // Recorded only after Open completes. If Open throws, the URL is not stored and the next
        // render tries again.
        _previousFileUrl = Model.FileUrl;
    }

    private bool ShouldReloadDocument()
    {
        // Before the Model parameter is supplied, no reload is attempted. Example: previous
        // "a.pdf" and model "b.pdf" means reload, while equal URLs skip it.
        if (Model is null)
            return false;

        return _previousFileUrl != Model.FileUrl;
    }

    private void UpdateEventListeners(bool isSubscribe)
    {
        if (isSubscribe)
        {
            PdfJs.OnDocumentLoadStartedHandler += PdfJsOnDocumentLoadStartedHandler;
            PdfJs.OnDocumentRenderStartedHandler += PdfJsOnDocumentRenderStartedHandler;
            PdfJs.OnDocumentRenderCompletedHandler += PdfJsOnDocumentRenderCompletedHandler;
            PdfJs.OnErrorHandler += PdfJsOnErrorHandler;
        }
        else
        {
            PdfJs.OnDocumentLoadStartedHandler -= PdfJsOnDocumentLoadStartedHandler;
            PdfJs.OnDocumentRenderStartedHandler -= PdfJsOnDocumentRenderStartedHandler;
            PdfJs.OnDocumentRenderCompletedHandler -= PdfJsOnDocumentRenderCompletedHandler;
            PdfJs.OnErrorHandler -= PdfJsOnErrorHandler;
        }
    }

    private void PdfJsOnDocumentLoadStartedHandler()
    {
        Navigation.SetLoading(true);
    }

    private void PdfJsOnDocumentRenderStartedHandler()
    {
        Navigation.SetLoading(true);
    }

    private void PdfJsOnDocumentRenderCompletedHandler()
    {
        Navigation.SetLoading(false);
    }

    private void PdfJsOnErrorHandler()
    {
        // The loading indicator is cleared before the error screen is shown, so it does not stay
        // on after a failure.
        Navigation.SetLoading(false);
        Navigation.ScreenError("displaymessages_UnknownError");
    }
}
