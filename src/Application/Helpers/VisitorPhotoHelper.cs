/*
 * Converts visitor photos between raw bytes and data-URL strings for image display, using a
 * default avatar path when there are no bytes.
 */
using System.Text.RegularExpressions;

namespace zalsaRel.SignInApp.WebApp.Application.Helpers
{
    public static class VisitorPhotoHelper
    {
        public const string DefaultSrc = "assets/icons/visitor-avatar-default.svg";

        public static string GetPhotoSrc(byte[] photoBitmap)
        {
            return photoBitmap == null
                ? DefaultSrc
                : "data:image/jpg;base64, " + Convert.ToBase64String(photoBitmap);
        }

        public static byte[] GetPhotoByteArray(string photoUrl)
        {
            if (string.IsNullOrEmpty(photoUrl))
                return null;

            // Strips a leading prefix such as data:image/png;base64, so only the payload is
            // decoded; text that is not valid base64 makes FromBase64String throw FormatException.
            var base64Data = Regex.Replace(photoUrl, @"^data:image\/[a-zA-Z]+;base64,", string.Empty);
            return Convert.FromBase64String(base64Data);
        }
    }
}
