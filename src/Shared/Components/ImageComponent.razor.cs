using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace zalsaRel.SignInApp.WebApp.Shared.Components
{
    public partial class ImageComponent
    {
        private string _failedSrc;

        [Parameter] public string ImageSrc { get; set; }
        [Parameter] public string DefaultImageSrc { get; set; }
        [Parameter] public string CssClass { get; set; }
        [Parameter] public EventCallback<MouseEventArgs> OnClick { get; set; }

        /// <summary>
        /// A source that failed to load once is not tried again, so the default stays shown.
        /// </summary>
        private string Src => string.IsNullOrEmpty(ImageSrc) || ImageSrc == _failedSrc ? DefaultImageSrc : ImageSrc;

        private void OnError() => _failedSrc = ImageSrc;
    }
}
