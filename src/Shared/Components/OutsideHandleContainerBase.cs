/*
 * Blazor container that registers itself with the script function outsideClickHandler.addEvent
 * under a random GUID Id. It passes a .NET object reference so the script can call
 * InvokeClickOutside, which raises the OnClickOutside callback.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace zalsaRel.SignInApp.WebApp.Shared.Components
{
    public class OutsideHandleContainerBase: ComponentBase, IDisposable
    {
        [Inject] private IJSRuntime JsRuntime { get; set; }

        [Parameter] public Action OnClickOutside { get; set; }

        [Parameter] public RenderFragment ChildContent { get; set; }

        protected string Id { get; set; } = Guid.NewGuid().ToString();

        private DotNetObjectReference<OutsideHandleContainerBase> _reference;

        protected override async Task OnInitializedAsync()
        {
            await JsRuntime.InvokeAsync<object>("outsideClickHandler.addEvent", Id, _reference = DotNetObjectReference.Create(this));

            await base.OnInitializedAsync();
        }

        [JSInvokable]
        public void InvokeClickOutside()
        {
            OnClickOutside?.Invoke();
        }

        public void Dispose()
        {
            // Disposing the reference stops script from calling back into this instance after the
            // component is removed.
            _reference?.Dispose();
        }
    }
}
