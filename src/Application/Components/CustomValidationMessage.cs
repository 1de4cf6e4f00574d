/*
 * Renders the validation messages of one form field, treating each message as a localization key
 * and showing its text. It follows the cascading EditContext and subscribes to its
 * validation-state changes so it re-renders after validation. When a different context instance
 * arrives, it moves the subscription to that instance.
 */
using System;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace zalsaRel.SignInApp.WebApp.Application.Components;

/// <summary>
/// Like ValidationMessage&lt;TValue&gt;, but the messages are label ids and show localized.
/// </summary>
public class CustomValidationMessage<TValue> : ComponentBase, IDisposable
{
    /// <summary>
    /// The context last subscribed to, so the handler can be removed from it when the context
    /// changes or the component is disposed.
    /// </summary>
    private EditContext _previousEditContext;
    private FieldIdentifier _fieldIdentifier;

    [CascadingParameter] private EditContext EditContext { get; set; }

    [Inject] private IStringLocalizer L10N { get; set; }

    /// <summary>
    /// The field whose messages show, e.g. () => Model.Value.
    /// </summary>
    [Parameter] public Expression<Func<TValue>> For { get; set; }

    protected override void OnParametersSet()
    {
        _fieldIdentifier = FieldIdentifier.Create(For);

        // Same instance as before: the handler is already attached, and attaching it again would
        // re-render twice per change.
        if (EditContext == _previousEditContext) return;

        Detach();
        EditContext.OnValidationStateChanged += OnValidationStateChanged;
        _previousEditContext = EditContext;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        foreach (var message in EditContext.GetValidationMessages(_fieldIdentifier))
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "validation-message");
            builder.AddContent(2, L10N[message].Value);
            builder.CloseElement();
        }
    }

    public void Dispose() => Detach();

    private void Detach()
    {
        if (_previousEditContext != null)
            _previousEditContext.OnValidationStateChanged -= OnValidationStateChanged;
    }

    /// <summary>
    /// Raised when the context's messages change; StateHasChanged makes BuildRenderTree read them
    /// again.
    /// </summary>
    private void OnValidationStateChanged(object sender, ValidationStateChangedEventArgs e) => StateHasChanged();
}
