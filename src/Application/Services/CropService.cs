/*
 * Drives a script-side image cropper. Create attaches it to an image element with a reference back
 * to this service, and Apply asks the script to crop. The script then reports the result as base64
 * through OnCropCompletedCallback, which passes it on to CropCompleted subscribers. Disposing
 * tells the script to dispose the cropper.
 */
using Microsoft.JSInterop;

namespace zalsaRel.SignInApp.WebApp.Application.Services
{
    public class CropService : IAsyncDisposable
    {
        private readonly IJSRuntime _jsRuntime;

        public event Func<string, Task> CropCompleted;

        public CropService(IJSRuntime jsRuntime)
        {
            _jsRuntime = jsRuntime;
        }

        [JSInvokable]
        public Task OnCropCompletedCallback(string base64)
        {
            // The handler's task goes back to the script; with no handler there is nothing to do.
            return CropCompleted?.Invoke(base64) ?? Task.CompletedTask;
        }

        public async Task Create(string imageId)
        {
            // This reference is how the script reaches OnCropCompletedCallback on this instance.
            var reference = DotNetObjectReference.Create(this);
            await _jsRuntime.InvokeVoidAsync("cropper.createCropper", imageId, reference);
        }

        public async Task Apply()
        {
            await _jsRuntime.InvokeVoidAsync("cropper.apply");
        }
        public async ValueTask DisposeAsync()
        {
            await _jsRuntime.InvokeVoidAsync("cropper.dispose");
        }
    }
}
