/*
 * Binds a file-upload legal document model to an injected view model and to the form's cascading
 * EditContext. Each time parameters are set, the component moves its validation listener to the
 * current EditContext if that instance changed. If a different model instance arrives, it also
 * reinitializes the view model and resets the uploader. Upload start, change and remove events are
 * passed to the view model, then the UploadedFiles field is reported as changed so validation runs
 * again. Validation changes set CssClass from ViewModel.HasError, and the view model can ask for
 * the uploader to be cleared through its OnCleanupUploader event.
 */
using zalsaRel.SignInApp.WebApp.Application.Validators;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Syncfusion.Blazor.Inputs;
using System.Timers;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Components.FileUpload;

public class FileUploadLegalDocumentBase : ComponentBase, IDisposable
{
    /// <summary>
    /// Compared by reference with ViewModel.LegalDocument to decide whether the view model and
    /// uploader must be reinitialized.
    /// </summary>
    [Parameter] public FileUploadLegalDocumentModel Model { get; set; } = default!;
    [CascadingParameter] private EditContext? EditContext { get; set; }
    [Inject] protected FileUploadLegalDocumentViewModel ViewModel { get; set; } = default!;

    public string CssClass { get; set; } = default!;

    /// <summary>
    /// Set false while InitializeUploader resets the uploader, and true again once the timer
    /// callback has cleared it, or at once when the model is unchanged.
    /// </summary>
    protected bool IsUploaderRendered { get; set; } = false;
    protected SfUploader UploaderObject = default!;
    /// <summary>
    /// The context the validation handler is currently attached to, kept so the handler can be
    /// detached when the context changes or on dispose.
    /// </summary>
    private EditContext? _previousEditContext;

    protected override void OnInitialized()
    {
        ViewModel.OnCleanupUploader += OnCleanupUploaderHandler;
    }

    public void Dispose()
    {
        // Both handlers are detached here so later events from the view model or the edit context
        // no longer reach this component.
        UploaderObject?.Dispose();

        UpdateContextListeners(_previousEditContext, false);
        ViewModel.OnCleanupUploader -= OnCleanupUploaderHandler;
    }

    protected override void OnParametersSet()
    {
        // Without an EditContext nothing is subscribed and the view model is not initialized,
        // since its validator is built from that context.
        if (EditContext is null)
            return;

        // The old context is unsubscribed before the new one is subscribed, so the handler is
        // attached to one context at a time.
        if (EditContext != _previousEditContext)
        {
            UpdateContextListeners(_previousEditContext, false);
            UpdateContextListeners(EditContext, true);
            _previousEditContext = EditContext;
        }

        if (Model != ViewModel.LegalDocument)
        {
            // A new model instance gets a fresh view model state and a validator over the current
            // context. The uploader is then reset so files from the previous model are dropped.
            ViewModel.Initialize(Model, new EditContextValidator(EditContext));
            InitializeUploader();
        }
        else
        {
            IsUploaderRendered = true;
        }
    }

    protected void OnUploadStart(UploadingEventArgs args)
    {
        ViewModel.OnUploadStart(args);

        // Reporting UploadedFiles as changed reruns its validation, which can raise
        // OnValidationStateChanged and update CssClass.
        EditContext!.NotifyFieldChanged(new FieldIdentifier(Model, nameof(Model.UploadedFiles)));
        StateHasChanged();
    }

    protected async Task OnChange(UploadChangeEventArgs args)
    {
        await ViewModel.OnChange(args);

        EditContext!.NotifyFieldChanged(new FieldIdentifier(Model, nameof(Model.UploadedFiles)));
        StateHasChanged();
    }

    protected void OnRemove(string url)
    {
        ViewModel.OnRemove(url);

        EditContext!.NotifyFieldChanged(new FieldIdentifier(Model, nameof(Model.UploadedFiles)));
        StateHasChanged();
    }

    private void InitializeUploader()
    {
        // First render with the flag off, then after 50 ms a one-shot timer clears the uploader
        // and turns the flag back on.
        IsUploaderRendered = false;
        StateHasChanged();

        var timer = new System.Timers.Timer(50);
        timer.Elapsed += async delegate (object? _, ElapsedEventArgs _)
        {
            UploaderObject?.ClearAll();
            IsUploaderRendered = true;

            // The timer fires on a pool thread, so the re-render is routed through InvokeAsync
            // onto the component's dispatcher.
            await InvokeAsync(StateHasChanged);
        };

        // AutoReset false makes the timer fire once only.
        timer.AutoReset = false;
        timer.Start();
    }

    private async void OnCleanupUploaderHandler(object? sender, EventArgs e)
    {
        await UploaderObject.ClearAll();
    }

    private void OnValidationStateChanged(object? sender, ValidationStateChangedEventArgs e)
    {
        // Gives "invalid-field" when the view model reports an error, otherwise an empty class.
        CssClass = ViewModel.HasError() ? "invalid-field" : string.Empty;

        StateHasChanged();
    }

    private void UpdateContextListeners(EditContext? context, bool isSubscribe)
    {
        if (context is null)
            return;

        if (isSubscribe)
        {
            context.OnValidationStateChanged += OnValidationStateChanged;
        }
        else
        {
            context.OnValidationStateChanged -= OnValidationStateChanged;
        }
    }
}
