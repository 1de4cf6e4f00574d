using System.Collections.Generic;

namespace zalsaRel.SignInApp.WebApi.Dto.Constants;

public static class DictionaryExtensions
{
    /// <summary>
    /// The value under key, or null when the key is absent.
    /// </summary>
    public static string GetValue(this IDictionary<string, string> dict, string key)
    {
        return dict.TryGetValue(key, out var value) ? value : null;
    }
}
