/*
 * Renders a quiz answer list as a group of radio-style buttons. Each click goes to the base class
 * OnClick, which makes the clicked answer the only selected one. A null or empty list renders
 * nothing.
 */
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections.Quiz;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Components.Sectional.Quiz;

public class SingleChoice : SingleChoiceBase
{
    [Inject] private IStringLocalizer L10N { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if (Model is not null && Model.Any())
        {
            // One name per render groups all buttons of this question, and each button also gets
            // its own fresh id.
            var name = Guid.NewGuid();

            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "quiz-selector");
            foreach (var answer in Model)
            {
                var id = Guid.NewGuid();

                __builder.OpenElement(2, "button");
                __builder.AddAttribute(3, "type", "button");
                __builder.AddAttribute(4, "id", id);
                __builder.AddAttribute(5, "name", name);
                // Only an Answer of exactly "Y" gets the selected class; this is how the current
                // choice appears once OnClick has updated the models.
                __builder.AddAttribute(6, "class", answer.Answer == "Y" ? "selected" : string.Empty);
                __builder.AddAttribute(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnClick(answer.Id)));
                __builder.AddMarkupContent(8, "<div class=\"radio-icon\"></div>");
                __builder.AddContent(9, answer.Text);
                __builder.CloseElement();
            }

            __builder.CloseElement();
        }
    }
}
