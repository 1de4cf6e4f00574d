/*
 * Reports whether a culture has a named parent culture, so a null culture, a null parent or a
 * parent with a blank name all give false.
 */
using System.Globalization;

namespace zalsaRel.SignInApp.WebApp.Application.Extensions
{
    /// <summary>
    /// Extension that help us to get more info about culture 
    /// </summary>
    public static class CultureInfoExtensions
    {
        public static bool HasParent(this CultureInfo culture)
        {
            if(culture == null)
            {
                return false;
            }

            if(culture.Parent == null)
            {
                return false;
            }
            // The invariant culture has an empty Name, so a neutral culture such as fr, whose
            // parent is invariant, gives false, while fr-CA, whose parent is fr, gives true.
            if (string.IsNullOrWhiteSpace(culture.Parent.Name))
            {
                return false;
            }

            return true;
        }
    }
}
