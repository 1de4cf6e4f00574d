/*
 * Holds the signature dialog's state and converts between stored signature bytes and PNG data
 * URIs. The dialog reads InputMethod, TypedText and the CSS class properties for display. It calls
 * ValidateSignature and GetSignatureBytes on the data URI returned by JavaScript, and uses
 * GetSignatureString to hand an existing signature back to the canvas. When the user switches to
 * typing, the visitor's name from the shared content page state seeds the text.
 */
using zalsaRel.SignInApp.WebApi.Dto.Constants;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;
using System;
using System.Linq;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Components.SignatureDialog
{
    public class SignatureViewModel
    {
        private const string Prefix = "data:image/png;base64,";
        private const string CssClassActive = "active";

        private readonly IContentPageState _state;

        /// <summary>
        /// Starts as true; only ValidateSignature changes it, and only to false.
        /// </summary>
        public bool IsValid { get; set; } = true;

        public SignatureViewModel(IContentPageState state)
        {
            _state = state;
        }

        public string TypedText { get; set; }
        public InputMethodType InputMethod { get; set; }
        public string CssClassType => GetCssClass(InputMethod == InputMethodType.Typing);
        public string CssClassDraw => GetCssClass(InputMethod == InputMethodType.Drawing);

        public bool ValidateSignature(string imageUri)
        {
            if (string.IsNullOrEmpty(imageUri))
            {
                IsValid = false;
                return false;
            }

            return true;
        }

        public byte[] GetSignatureBytes(string imageUri)
        {
            var base64Signature = GetSignatureBase64(imageUri);
            if (base64Signature is null)
            {
                return null;
            }

            // Malformed base64 yields null rather than an exception.
            try
            {
                return Convert.FromBase64String(base64Signature);
            }
            catch (Exception _)
            {
                return null;
            }
        }

        public void OnChangeInputMethod(InputMethodType method)
        {
            InputMethod = method;
            if (method == InputMethodType.Typing)
            {
                // Text the user has already typed is kept, and only an empty value is replaced by
                // the visitor's name.
                TypedText = string.IsNullOrEmpty(TypedText) ? GetTypedText(_state.Visitor) : TypedText;
            }
        }

        public static string GetTypedText(VisitorInfo visitor)
        {
            if (visitor?.FieldsData is null)
            {
                return null;
            }
            // A non-empty VisitorName field takes precedence over the separate first and last name
            // fields.
            var fullName = visitor.FieldsData.GetValue("VisitorName");
            if (!string.IsNullOrEmpty(fullName))
            {
                return fullName;
            }

            var firstName = visitor.FieldsData.GetValue("FirstName");
            var lastName = visitor.FieldsData.GetValue("LastName");
            fullName = $"{firstName} {lastName}";
            // With FirstName "Ana" and no LastName, the result is "Ana " with a trailing space.
            // With both names missing, only a single space remains, which counts as whitespace, so
            // null is returned.
            return string.IsNullOrWhiteSpace(fullName) ? null : fullName;
        }

        public string GetSignatureString(byte[] signature)
        {
            if (signature is null || !signature.Any())
            {
                return null;
            }
            var base64 = Convert.ToBase64String(signature);
            if (base64.StartsWith(Prefix))
            {
                return base64;
            }
            // The result has the form data:image/png;base64, followed by the base64 text, which
            // GetSignatureBase64 strips again on the way back.
            return $"{Prefix}{base64}";
        }

        private static string GetSignatureBase64(string imageUri)
        {
            if (string.IsNullOrWhiteSpace(imageUri))
            {
                return null;
            }
            // Only PNG data URIs are accepted; any other input yields null, which
            // GetSignatureBytes passes on.
            if (!imageUri.StartsWith(Prefix))
            {
                return null;
            }

            var startIndex = Prefix.Length;
            return imageUri[startIndex..];
        }

        private static string GetCssClass(bool isActive)
        {
            return isActive ? CssClassActive : string.Empty;
        }
    }

    /// <summary>
    /// Drawing is 0, so a new view model starts in drawing mode until OnChangeInputMethod is
    /// called.
    /// </summary>
    public enum InputMethodType
    {
        Drawing = 0,
        Typing = 1
    }
}
