/*
 * Base class for the sign-in screen component: it loads its injected view model on first
 * initialization and turns a device choice string into the selected device id.
 */
using System;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.BarcodeGenerator;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.Final.Components.SignIn
{
    public class SignInComponentBase: ComponentBase
    {
        [Inject] protected SignInComponentViewModel ViewModel { get; set; } = default!;

        protected SfQRCodeGenerator? QRcode;
        
        protected override void OnInitialized()
        {
            ViewModel.Load();
        }

        protected void OnChangeDevice(string value)
        {
            // Values that do not parse as a Guid are ignored, so the previous selection stays
            // unchanged.
            if (Guid.TryParse(value, out Guid newSelectedDeviceId))
            {
                ViewModel.SelectedDeviceId = newSelectedDeviceId;
            }
        }
    }
}
