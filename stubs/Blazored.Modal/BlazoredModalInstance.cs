// Stand-in for the Blazored.Modal package (not served here): only the members this app calls.
using Blazored.Modal.Services;

namespace Blazored.Modal;

/// <summary>
/// One open modal. The host cascades it to the shown component, which closes it with a result;
/// the caller of Show awaits that result.
/// </summary>
public sealed class BlazoredModalInstance : IModalReference
{
    private readonly TaskCompletionSource<ModalResult> _result = new(TaskCreationOptions.RunContinuationsAsynchronously);
    private readonly Action<BlazoredModalInstance> _remove;

    internal BlazoredModalInstance(Type component, string title, ModalParameters parameters, ModalOptions options, Action<BlazoredModalInstance> remove)
    {
        Component = component;
        Title = title;
        Parameters = parameters;
        Options = options;
        _remove = remove;
    }

    internal Type Component { get; }

    internal string Title { get; }

    internal ModalParameters Parameters { get; }

    internal ModalOptions Options { get; }

    Task<ModalResult> IModalReference.Result => _result.Task;

    public Task CloseAsync(ModalResult result)
    {
        _remove(this);
        _result.TrySetResult(result);
        return Task.CompletedTask;
    }
}
