/*
 * Tracks the cascading EditContext and, when its validation state changes, sets CssClass from
 * whether this question's IsChecked field has messages. The listener follows the current context:
 * when a new EditContext instance arrives, the handler moves from the previous one to it. It is
 * removed on dispose. The error class depends on the question type.
 */
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections.Questionnaire;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Components.Sectional.Questionnaire;

public class QuestionBase : ComponentBase, IDisposable
{
    [CascadingParameter] private EditContext? EditContext { get; set; }
    [Parameter] public QuestionnaireQuestionModel? Model { get; set; }

    public string CssClass { get; set; } = default!;

    private EditContext? _previousEditContext;

    protected override void OnParametersSet()
    {
        // Without an EditContext no listener is attached and CssClass stays unset.
        if (EditContext is null)
            return;

        // The old context is unsubscribed first so the handler is attached to only one context at
        // a time.
        if (EditContext != _previousEditContext)
        {
            UpdateContextListeners(_previousEditContext, false);
            UpdateContextListeners(EditContext, true);
            _previousEditContext = EditContext;
        }
    }

    public void Dispose()
    {
        UpdateContextListeners(_previousEditContext, false);
    }

    private void OnValidationStateChanged(object? sender, ValidationStateChangedEventArgs e)
    {
        CssClass = HasError() ? GetInvalidCssClass() : string.Empty;

        // A re-render is requested because the change comes from the context, not from this
        // component's own events.
        StateHasChanged();
    }

    private string GetInvalidCssClass()
    {
        // Example: a Checkbox question with an error gets "question-checkbox-invalid-field", while
        // a YesNo question gets "question-invalid-field".
        return Model!.Type != QuestionnaireQuestionType.Checkbox
            ? "question-invalid-field"
            : "question-checkbox-invalid-field";
    }

    private bool HasError()
    {
        if (EditContext is null)
            return false;

        var fieldIdentifier = GetFieldIdentifier();

        // Any validation message on this question's IsChecked field counts as an error.
        return EditContext.GetValidationMessages(fieldIdentifier).Any();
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

    private FieldIdentifier GetFieldIdentifier()
    {
        // Both question types are validated on IsChecked, so this single field covers each of
        // them.
        return new FieldIdentifier(Model!, nameof(Model.IsChecked));
    }
}
