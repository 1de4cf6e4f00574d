/*
 * Asks the browser to scroll to an element by id, or to bring the layout wrapper to the top,
 * without waiting for the script calls.
 */
using Microsoft.JSInterop;

namespace zalsaRel.SignInApp.WebApp.Application.Services.Scroll
{
    public class ScrollService : IScrollService
    {
        private readonly IJSRuntime _jsRuntime;

        public ScrollService(IJSRuntime jsRuntime)
        {
            _jsRuntime = jsRuntime;
        }

        public void ToElementById(string id)
        {
            // Discarding the task means the caller never sees a script failure or the returned
            // value.
            _ = _jsRuntime.InvokeAsync<bool>("scrollToElementId", id);
        }

        public void LayoutWrapperToTop()
        {
            _ = _jsRuntime.InvokeAsync<bool>("scrollLayoutWrapperToTop");
        }
    }
}
