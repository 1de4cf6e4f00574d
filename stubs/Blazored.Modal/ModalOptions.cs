// Stand-in for the Blazored.Modal package (not served here): only the members this app calls.
namespace Blazored.Modal;

public sealed class ModalOptions
{
    public bool HideCloseButton { get; set; }

    public bool HideHeader { get; set; }

    /// <summary>
    /// Added to the dialog element's classes.
    /// </summary>
    public string? Class { get; set; }
}
