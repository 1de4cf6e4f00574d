// Stand-in for the Blazored.Modal package (not served here): only the members this app calls.
namespace Blazored.Modal.Services;

public sealed class ModalResult
{
    private ModalResult(object? data, bool cancelled)
    {
        Data = data;
        Cancelled = cancelled;
    }

    public object? Data { get; }

    public bool Cancelled { get; }

    public static ModalResult Ok(object? data) => new(data, false);

    public static ModalResult Cancel() => new(null, true);
}
