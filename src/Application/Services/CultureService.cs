/*
 * Chooses and applies the app's culture, keeping the choice in script-side blazorCulture get and
 * set functions. Initialize prefers the stored culture when it matches one of the available names,
 * ignoring case, and otherwise uses the default. SetCulture stores the lowercased name, builds the
 * CultureInfo, adjusts date formats for some cultures, and makes it the current and default
 * culture.
 */
using Microsoft.JSInterop;
using System.Globalization;

namespace zalsaRel.SignInApp.WebApp.Application.Services
{
    public class CultureService
    {
        private readonly IJSRuntime _jsRuntime;

        public CultureService(IJSRuntime jsRuntime)
        {
            _jsRuntime = jsRuntime;
        }

        public async Task Initialize(string defaultCulture, IEnumerable<string> availableCultures)
        {
            var cultureName = defaultCulture;
            
            var previousCulture = await _jsRuntime.InvokeAsync<string>("blazorCulture.get");
            
            if (!string.IsNullOrEmpty(previousCulture) && availableCultures.Any(x => x.Equals(previousCulture, StringComparison.OrdinalIgnoreCase)))
            {
                cultureName = previousCulture;
            }
            
            try
            {
                await SetCulture(cultureName);
            }
            catch (Exception)
            {
                await SetCulture(defaultCulture);
            }
        }

        public async Task SetCulture(string culture)
        {
            // A null or empty name leaves the current culture unchanged.
            if (string.IsNullOrEmpty(culture))
                return;

            var cultureName = culture.ToLower();
            await _jsRuntime.InvokeVoidAsync("blazorCulture.set", cultureName);

            var cultureInfo = new CultureInfo(cultureName);
            SetDateTimeFormat(cultureInfo);

            // Setting the default thread cultures as well as the current ones means threads
            // created later also use this culture.
            CultureInfo.DefaultThreadCurrentCulture = cultureInfo;
            CultureInfo.DefaultThreadCurrentUICulture = cultureInfo;
            CultureInfo.CurrentCulture = cultureInfo;
            CultureInfo.CurrentUICulture = cultureInfo;
        }

        private static void SetDateTimeFormat(CultureInfo cultureInfo)
        {
            // Only cultures named exactly en or fr-CA get a year-month-day short date and 12-hour
            // time patterns; all others keep their own formats.
            if (cultureInfo.Name == "en" || cultureInfo.Name == "fr-CA")
            {
                //DateTime format settings
                cultureInfo.DateTimeFormat.FullDateTimePattern = "dddd, MMMM d, yyyy h:mm:ss tt";
                cultureInfo.DateTimeFormat.LongDatePattern = "dddd, MMMM d, yyyy";
                cultureInfo.DateTimeFormat.ShortDatePattern = "yyyy-MM-dd";
                cultureInfo.DateTimeFormat.ShortTimePattern = "hh:mm tt";
                cultureInfo.DateTimeFormat.TimeSeparator = ":";
                cultureInfo.DateTimeFormat.LongTimePattern = "h:mm:ss tt";
            }
        }
    }
}
