/*
 * Shared state for the photo editor: source URL, last prepared URL and cropped base64 result.
 */
namespace zalsaRel.SignInApp.WebApp.Shared.Components.PhotoEditor
{
    public class PhotoEditorModel
    {
        public string ResultBase64 { get; set; }
        public string PhotoUrl { get; set; }
        public string PreviousPhotoUrl { get; set; }
    }
}
