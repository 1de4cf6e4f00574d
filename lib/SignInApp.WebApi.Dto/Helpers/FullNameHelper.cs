namespace zalsaRel.SignInApp.WebApi.Dto.Helpers;

/// <summary>
/// Splits a full name at its first space: "Ann Marie Lee" gives "Ann" and "Marie Lee". A
/// one-word name has an empty last name.
/// </summary>
public static class FullNameHelper
{
    public static string GetFirstName(string fullName)
    {
        var name = fullName?.Trim() ?? string.Empty;
        var space = name.IndexOf(' ');
        return space < 0 ? name : name[..space];
    }

    public static string GetLastName(string fullName)
    {
        var name = fullName?.Trim() ?? string.Empty;
        var space = name.IndexOf(' ');
        return space < 0 ? string.Empty : name[(space + 1)..].Trim();
    }
}
