/*
 * Marks a quiz question as invalid on screen by watching the cascaded EditContext for validation
 * changes. On each change it checks whether any message is attached to the question's Answers
 * field. OnParametersSet moves the subscription whenever a different EditContext arrives, and
 * Dispose removes it. As a result, a replaced or discarded component stops receiving the form's
 * events.
 */
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections.Quiz;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using System;
using System.Linq;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Components.Sectional.Quiz
{
    public class QuestionBase : ComponentBase, IDisposable
    {
        private EditContext _previousEditContext;

        [CascadingParameter]
        private EditContext EditContext { get; set; }

        [Parameter]
        public QuizQuestionModel Model { get; set; }

        public string CssClass { get; set; }

        protected override void OnParametersSet()
        {
            if (EditContext is null)
            {
                return;
            }

            // Unsubscribing from the old context before subscribing to the new one keeps a single
            // handler attached. On the first pass the old context is null, and
            // UpdateContextListeners skips it.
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

        private void OnValidationStateChanged(object sender, ValidationStateChangedEventArgs e)
        {
            // StateHasChanged is needed because the form raises this event, not the component
            // itself, so no re-render would follow otherwise.
            CssClass = HasError() ? "question-invalid-field" : string.Empty;
            StateHasChanged();
        }

        private bool HasError()
        {
            if (EditContext is null)
            {
                return false;
            }
            var fieldIdentifier = GetFieldIdentifier();
            return EditContext.GetValidationMessages(fieldIdentifier).Any();
        }

        private void UpdateContextListeners(EditContext context, bool isSubscribe)
        {
            if (context is null)
            {
                return;
            }

            if (isSubscribe)
            {
                context.OnValidationStateChanged += OnValidationStateChanged;
                return;
            }

            context.OnValidationStateChanged -= OnValidationStateChanged;
        }

        /// <summary>
        /// FieldIdentifier equality compares the model instance and the property name, so these
        /// must match the ones used when the validation messages were recorded.
        /// </summary>
        private FieldIdentifier GetFieldIdentifier() => new FieldIdentifier(Model, "Answers");
    }
}
