namespace zalsaRel.SignInApp.WebApp.Application.Extensions;

/// <summary>
/// Extension for System.String
/// </summary>
public static class StringExtensions
{
    /// <summary>
    /// Returns initials from full human name(First, Middle, LastName)
    /// </summary>
    /// <param name="fullName">Human name</param>
    /// <returns>String with initials</returns>
    public static string GetPersonInitials(this string fullName)
    {
        if (string.IsNullOrWhiteSpace(fullName)) 
            return string.Empty;


        // Splits on single spaces, so "Ann Lee" gives "AL" and a single word gives one letter.
        var splittedName = fullName.Trim().Split(' ');

        // Only the first and last parts are used, so middle names are skipped.
        return splittedName.Length == 1
            ? splittedName[0].Substring(0, 1).ToUpper()
            : splittedName[0].Substring(0, 1).ToUpper() + splittedName[ splittedName.Length - 1].Substring(0, 1).ToUpper();
    }

    /// <summary>
    /// Try to convert string to Guid Type safely without an Exception.
    /// The method is opposite to the native Guid.ToString().
    /// </summary>
    /// <param name="text">String value that will be tried to parse to Guid</param>
    /// <returns>Guid or null</returns>
    /// <remarks>
    /// Example:
    /// The method can be used when query string has a Guid as string
    /// and we need to make sure that the value is valid Guid but not a random string
    /// </remarks>
    public static Guid? ToGuidSafe(this string text)
    {
        // Null, empty and unparsable text all give null rather than throwing.
        if (string.IsNullOrEmpty(text))
            return default;

        if (!Guid.TryParse(text, out var id))
            return default;

        return id;
    }
}
