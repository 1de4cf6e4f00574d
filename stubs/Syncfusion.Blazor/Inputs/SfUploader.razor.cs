// Stand-in for SfUploader of the Syncfusion.Blazor package (not served here): only the members this app calls.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace Syncfusion.Blazor.Inputs;

/// <summary>
/// Reads the chosen file, if it passes the extension and size checks, into memory, then raises
/// OnUploadStart (with AutoUpload) and ValueChange of its <see cref="UploaderEvents"/>.
/// </summary>
public partial class SfUploader
{
    private object _inputKey = new();
    private CancellationTokenSource _reading = new();

    [Parameter] public string? ID { get; set; }

    /// <summary>Comma-separated, e.g. ".png, .jpg".</summary>
    [Parameter] public string? AllowedExtensions { get; set; }

    /// <summary>Bytes.</summary>
    [Parameter] public long MinFileSize { get; set; }

    /// <summary>Bytes.</summary>
    [Parameter] public long MaxFileSize { get; set; } = long.MaxValue;

    [Parameter] public bool ShowFileList { get; set; } = true;

    [Parameter] public bool AllowMultiple { get; set; } = true;

    [Parameter] public bool AutoUpload { get; set; } = true;

    [Parameter] public RenderFragment? ChildContent { get; set; }

    internal UploaderEvents? Events { get; set; }

    private string[] Extensions => (AllowedExtensions ?? string.Empty)
        .Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries);

    private string Accept => string.Join(",", Extensions);

    public Task Clear() => ClearAllAsync();

    public Task ClearAll() => ClearAllAsync();

    /// <summary>
    /// Drops any read in progress and renders a fresh input so the same
    /// file can be chosen again.
    /// </summary>
    public Task ClearAllAsync() => InvokeAsync(() =>
    {
        _reading.Cancel();
        _reading = new CancellationTokenSource();
        _inputKey = new object();
        StateHasChanged();
    });

    public void Dispose() => _reading.Cancel();

    private async Task OnFilesChosen(InputFileChangeEventArgs e)
    {
        var file = e.File;
        if (!IsAllowed(file))
            return;

        // Read before raising the events: a caller may stop rendering this uploader (and so the
        // input the file belongs to) as soon as the upload starts.
        var token = _reading.Token;
        var stream = new MemoryStream(checked((int)file.Size));
        try
        {
            await using var read = file.OpenReadStream(MaxFileSize, token);
            await read.CopyToAsync(stream, token);
        }
        catch (OperationCanceledException)
        {
            // Cleared or disposed while reading.
            return;
        }

        stream.Position = 0;
        var files = new List<UploadFiles>
        {
            new()
            {
                Stream = stream,
                FileInfo = new FileInfo { Name = file.Name, Size = file.Size, Type = Path.GetExtension(file.Name).TrimStart('.') },
            },
        };

        if (AutoUpload && Events != null)
        {
            var uploading = new UploadingEventArgs();
            await Events.OnUploadStart.InvokeAsync(uploading);
            if (uploading.Cancel)
                return;
        }

        if (Events != null)
            await Events.ValueChange.InvokeAsync(new UploadChangeEventArgs { Files = files });
    }

    private bool IsAllowed(IBrowserFile file) =>
        file.Size >= MinFileSize && file.Size <= MaxFileSize &&
        (Extensions.Length == 0 || Extensions.Contains(Path.GetExtension(file.Name), StringComparer.OrdinalIgnoreCase));
}
