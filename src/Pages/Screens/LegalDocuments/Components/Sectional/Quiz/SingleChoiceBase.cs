/*
 * Holds the answer list for a single-choice question and keeps at most one answer marked "Y" after
 * each click.
 */
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections.Quiz;
using Microsoft.AspNetCore.Components;
using System.Collections.Generic;
using System.Linq;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Components.Sectional.Quiz
{
    public class SingleChoiceBase : ComponentBase
    {
        [Parameter]
        public IList<QuizAnswerModel> Model { get; set; }

        protected void OnClick(int answerId)
        {
            if (Model is null)
            {
                return;
            }

            // Every answer is reset to "N" first. For answers 1, 2 and 3, a click on 2 leaves N,
            // Y, N. An unknown Id leaves all of them as "N".
            foreach (var answer in Model)
            {
                answer.Answer = "N";
            }

            var selected = Model.FirstOrDefault(x => x.Id == answerId);
            if (selected != null)
            {
                selected.Answer = "Y";
            }
        }
    }
}
