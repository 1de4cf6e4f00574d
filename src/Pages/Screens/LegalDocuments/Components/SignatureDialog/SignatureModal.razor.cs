/*
 * Drives a signature dialog shown in a Blazored modal, with drawing and typing handled by
 * JavaScript functions on window.signatureDialog. After each render it initializes the JS side and
 * then focuses the text input. The existing signature is passed as a data URI only on the first
 * render. Accept asks JS for a PNG data URI, validates it through SignatureViewModel, decodes it
 * to bytes and closes the modal with them, while Cancel closes the modal without a result. Dispose
 * runs the JS cleanup only if initialization succeeded.
 */
using Blazored.Modal;
using Blazored.Modal.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System;
using System.Threading.Tasks;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Components.SignatureDialog
{
    public class SignatureModalBase : ComponentBase, IDisposable
    {
        private const string JSObject = "window.signatureDialog";
        private const string InitializeFnk = $"{JSObject}.initialize";
        private const string CleanupFnk = $"{JSObject}.cleanup";
        private const string GetSignatureFnk = $"{JSObject}.getSignature";
        private const string GetTypedTextFnk = $"{JSObject}.getTypedText";
        private const string EraseSignatureFnk = $"{JSObject}.eraseSignature";

        /// <summary>
        /// Set only after the JS initialize call returns, so DisposeCanvas skips cleanup when
        /// initialization never completed.
        /// </summary>
        private bool _isInitialized = false;

        [CascadingParameter]
        private BlazoredModalInstance ModalInstance { get; set; }

        [Inject]
        protected SignatureViewModel Model { get; set; }

        [Inject]
        private IJSRuntime JS { get; set; }

        [Parameter]
        public byte[] Signature { get; set; }

        protected ElementReference textInput;

        protected override Task OnAfterRenderAsync(bool firstRender) => InitCanvasAsync(firstRender);

        public void Dispose() => DisposeCanvas();

        protected async Task OnAcceptAsync(MouseEventArgs args)
        {
            // Typing mode sends the typed text to JS to be drawn into an image, while drawing mode
            // reads the canvas as it is.
            var imageUri = Model.InputMethod == InputMethodType.Typing
                ? await JS.InvokeAsync<string>(GetTypedTextFnk, Model.TypedText)
                : await JS.InvokeAsync<string>(GetSignatureFnk);

            // An empty result sets the view model's IsValid to false and keeps the dialog open.
            if (!Model.ValidateSignature(imageUri))
                return;

            Console.WriteLine(imageUri);

            var imageBytes = Model.GetSignatureBytes(imageUri);
            // The bytes are null when the data URI lacks the PNG prefix or holds invalid base64,
            // and the modal still closes with Ok.
            await ModalInstance.CloseAsync(ModalResult.Ok(imageBytes));
        }

        protected void OnCancel(MouseEventArgs args) =>
            ModalInstance.CloseAsync(ModalResult.Cancel());

        protected async Task OnEraseSignatureAsync(MouseEventArgs args) =>
            await JS.InvokeVoidAsync(EraseSignatureFnk);

        protected void OnUseDraw(MouseEventArgs args) =>
            Model.OnChangeInputMethod(InputMethodType.Drawing);

        protected void OnUseType(MouseEventArgs args) =>
            Model.OnChangeInputMethod(InputMethodType.Typing);

        /// <summary>
        /// Only drawing mode returns a class for the button group; typing mode returns an empty
        /// string.
        /// </summary>
        protected static string GetButtonGroupClass(InputMethodType type) =>
            type == InputMethodType.Drawing ? "btn-group-select-input-method-absolute" : string.Empty;

        private async Task InitCanvasAsync(bool firstRender)
        {
            try
            {
                // Later renders pass null, so the stored signature is loaded into the canvas only
                // once.
                var signatureBase64 = firstRender ? Model.GetSignatureString(Signature) : null;
                await JS.InvokeVoidAsync(InitializeFnk, signatureBase64);
                _isInitialized = true;
            }
            catch (Exception _) { }

            try
            {
                await textInput.FocusAsync();
            }
            catch (Exception _) { }
        }
        private void DisposeCanvas()
        {
            if (!_isInitialized)
                return;

            JS.InvokeVoidAsync(CleanupFnk);
        }
    }
}
