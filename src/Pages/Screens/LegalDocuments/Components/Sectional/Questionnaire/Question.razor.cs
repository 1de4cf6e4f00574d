/*
 * Renders one questionnaire question inside a wrapper div whose id is the question's Id. The inner
 * div's class appends the CssClass that QuestionBase sets on validation errors. For YesNo
 * questions the text is shown as a label above a YesNo component; Checkbox questions render a
 * Checkbox component, which shows the text itself. For any other type the inner div stays empty. A
 * validation message for Model.IsChecked follows, so both question types are validated on that
 * same field.
 */
using System.Linq.Expressions;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections.Questionnaire;
using zalsaRel.SignInApp.WebApp.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Components.Sectional.Questionnaire;

public class Question : QuestionBase
{
    [Inject] private IStringLocalizer L10N { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if (Model is not null)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "legal-documents-question-container");
            __builder.AddAttribute(2, "id", Model.Id);

            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", "legal-documents-question " + CssClass);
            // Each branch uses its own sequence numbers, so switching a question's type is diffed
            // as different content.
            switch (Model.Type)
            {
                case QuestionnaireQuestionType.YesNo:
                    __builder.OpenElement(7, "div");
                    __builder.AddAttribute(8, "class", "label");
                    __builder.AddContent(9, Model.Text);
                    __builder.CloseElement();

                    __builder.AddMarkupContent(10, "\r\n                    ");
                    __builder.OpenComponent<YesNo>(11);
                    __builder.AddAttribute(12, "Model", Model);
                    __builder.CloseComponent();
                    break;

                case QuestionnaireQuestionType.Checkbox:
                    __builder.OpenComponent<Checkbox>(5);
                    __builder.AddAttribute(6, "Model", Model);
                    __builder.CloseComponent();
                    break;
            }

            __builder.CloseElement();

            __builder.AddMarkupContent(13, "\r\n        ");
            // The expression points at IsChecked on this question, matching the field QuestionBase
            // checks for errors.
            __builder.OpenComponent<CustomValidationMessage<bool>>(14);
            __builder.AddAttribute(15, "For", (Expression<Func<bool>>)(() => Model.IsChecked));
            __builder.CloseComponent();

            __builder.CloseElement();
        }
    }
}
