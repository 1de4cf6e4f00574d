// Stand-in for the Blazored.Modal package (not served here): only the members this app calls.
namespace Blazored.Modal;

/// <summary>
/// Parameters set on the shown component, by parameter name.
/// </summary>
public sealed class ModalParameters
{
    internal Dictionary<string, object?> Values { get; } = new();

    public void Add(string name, object? value) => Values[name] = value;
}
