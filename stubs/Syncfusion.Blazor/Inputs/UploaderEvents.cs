// Stand-in for UploaderEvents of the Syncfusion.Blazor package (not served here): only the members this app calls.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.Inputs;

/// <summary>
/// Renders nothing: it hands its callbacks to the enclosing <see cref="SfUploader"/>.
/// </summary>
public class UploaderEvents : ComponentBase
{
    [CascadingParameter] private SfUploader Parent { get; set; } = default!;

    [Parameter] public EventCallback<UploadingEventArgs> OnUploadStart { get; set; }

    [Parameter] public EventCallback<UploadChangeEventArgs> ValueChange { get; set; }

    protected override void OnInitialized() => Parent.Events = this;
}
