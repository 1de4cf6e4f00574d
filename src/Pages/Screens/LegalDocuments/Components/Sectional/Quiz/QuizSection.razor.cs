/*
 * Renders the questions of a quiz section by creating one Question component per question and
 * passing that question as its Model parameter.
 */
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections.Quiz;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Components.Sectional.Quiz;

public class QuizSection : QuizSectionBase
{
    [Inject]
    private IStringLocalizer L10N { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // A missing section or a missing question list renders nothing.
        if (Model?.Questions != null)
        {
            foreach (QuizQuestionModel question in Model.Questions)
            {
                __builder.OpenComponent<Question>(sequence: 0);
                __builder.AddAttribute(sequence: 1, name: "Model", value: question);
                __builder.CloseComponent();
            }
        }
    }
}
