/*
 * Controls a script-side video player. Play passes an API key given at construction, the file URL,
 * a name and a reference to this service. The script reports the end of playback or errors through
 * the JSInvokable callbacks, which raise the matching events, and disposal calls video.dispose.
 */
using Microsoft.JSInterop;

namespace zalsaRel.SignInApp.WebApp.Application.Services;

public class VideoPlayerService : IAsyncDisposable
{
    private readonly IJSRuntime _jsRuntime;
    private readonly string _bitmovinApiKey;

    public event Action OnVideoEndHandler;
    public event Action OnVideoErrorHandler;

    public VideoPlayerService(IJSRuntime jsRuntime, string bitmovinApiKey)
    {
        _jsRuntime = jsRuntime;
        _bitmovinApiKey = bitmovinApiKey;
    }

    [JSInvokable]
    public void OnVideoEnd()
    {
        OnVideoEndHandler?.Invoke();
    }

    [JSInvokable]
    public void OnVideoError()
    {
        OnVideoErrorHandler?.Invoke();
    }


    public async ValueTask DisposeAsync()
    {
        await _jsRuntime.InvokeVoidAsync("video.dispose");
    }

    public async Task Play(string fileUrl, string name)
    {
        var objReference = DotNetObjectReference.Create(this);
        await _jsRuntime.InvokeVoidAsync("video.play", _bitmovinApiKey, fileUrl, name, objReference);
    }
}
