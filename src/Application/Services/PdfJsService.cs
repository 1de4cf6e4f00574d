/*
 * Bridges a script-side PDF viewer. Open passes a container element id, a file URL and a reference
 * to this service. The script then calls the JSInvokable methods to report load start, render
 * start, render completion and errors, and each one raises its matching event. The zoom methods
 * and disposal only call the matching pdfjs script functions.
 */
using Microsoft.JSInterop;

namespace zalsaRel.SignInApp.WebApp.Application.Services;

public class PdfJsService : IAsyncDisposable
{
    private readonly IJSRuntime _jsRuntime;

    public event Action OnDocumentLoadStartedHandler;
    public event Action OnDocumentRenderStartedHandler;
    public event Action OnDocumentRenderCompletedHandler;
    public event Action OnErrorHandler;

    public PdfJsService(IJSRuntime jsRuntime)
    {
        _jsRuntime = jsRuntime;
    }

    [JSInvokable]
    public void OnDocumentLoadStarted()
    {
        OnDocumentLoadStartedHandler?.Invoke();
    }

    [JSInvokable]
    public void OnDocumentRenderStarted()
    {
        OnDocumentRenderStartedHandler?.Invoke();
    }

    [JSInvokable]
    public void OnDocumentRenderCompleted()
    {
        OnDocumentRenderCompletedHandler?.Invoke();
    }

    [JSInvokable]
    public void OnError()
    {
        OnErrorHandler?.Invoke();
    }

    public async ValueTask DisposeAsync()
    {
        await _jsRuntime.InvokeVoidAsync("pdfjs.dispose");
    }

    public async Task Open(string fileUrl, string containerId = "viewer")
    {
        // The script needs this reference to call the callback methods; without it, none of the
        // events could be raised.
        var objReference = DotNetObjectReference.Create(this);
        await _jsRuntime.InvokeVoidAsync("pdfjs.open", containerId, fileUrl, objReference);
    }

    public async Task IncreaseZoom()
    {
        await _jsRuntime.InvokeVoidAsync("pdfjs.increaseZoom");
    }

    public async Task DecreaseZoom()
    {
        await _jsRuntime.InvokeVoidAsync("pdfjs.decreaseZoom");
    }
}
