/*
 * Renders one Question component for each entry in the section model's Questions, and nothing when
 * either the model or its list is null.
 */
namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Components.Sectional.Questionnaire;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

public class QuestionnaireSection : QuestionnaireSectionBase
{
    [Inject] private IStringLocalizer L10N { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if (Model?.Questions is not null)
        {
            foreach (var question in Model.Questions)
            {
                // The loop repeats the same sequence numbers with no key, so existing Question
                // components are matched to entries by position.
                __builder.OpenComponent<Question>(0);
                __builder.AddAttribute(1, "Model", question);
                __builder.CloseComponent();
            }
        }
    }
}
