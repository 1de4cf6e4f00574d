// Stand-in for the Blazored.Modal package (not served here): only the members this app calls.
using Microsoft.AspNetCore.Components;

namespace Blazored.Modal.Services;

public interface IModalService
{
    IModalReference Show<T>(string title, ModalParameters parameters, ModalOptions options) where T : IComponent;
}

public interface IModalReference
{
    Task<ModalResult> Result { get; }
}

/// <summary>
/// Keeps the open modals in the order shown; the <see cref="BlazoredModal"/> host renders them.
/// </summary>
internal sealed class ModalService : IModalService
{
    internal List<BlazoredModalInstance> Open { get; } = new();

    internal event Action? Changed;

    public IModalReference Show<T>(string title, ModalParameters parameters, ModalOptions options) where T : IComponent
    {
        var modal = new BlazoredModalInstance(typeof(T), title, parameters, options, Close);
        Open.Add(modal);
        Changed?.Invoke();
        return modal;
    }

    private void Close(BlazoredModalInstance modal)
    {
        if (Open.Remove(modal))
            Changed?.Invoke();
    }
}
