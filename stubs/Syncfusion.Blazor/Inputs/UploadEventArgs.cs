// Stand-in for the uploader event types of the Syncfusion.Blazor package (not served here): only the members this app calls.
namespace Syncfusion.Blazor.Inputs;

public class UploadingEventArgs
{
    /// <summary>Set by a handler to stop the upload before ValueChange.</summary>
    public bool Cancel { get; set; }
}

public class UploadChangeEventArgs
{
    public List<UploadFiles> Files { get; set; } = new();
}

public class UploadFiles
{
    /// <summary>The file's bytes; GetBuffer() holds exactly them.</summary>
    public MemoryStream Stream { get; set; } = default!;

    public FileInfo FileInfo { get; set; } = default!;
}

public class FileInfo
{
    public string Name { get; set; } = string.Empty;

    /// <summary>Bytes.</summary>
    public long Size { get; set; }

    /// <summary>The extension without its dot, e.g. "pdf".</summary>
    public string Type { get; set; } = string.Empty;
}
