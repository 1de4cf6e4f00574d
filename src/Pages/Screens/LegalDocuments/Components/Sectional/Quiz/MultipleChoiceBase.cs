/*
 * Holds the answer list that the checkbox rendering reads and writes each checkbox change back
 * onto the matching answer.
 */
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections.Quiz;
using Microsoft.AspNetCore.Components;
using System.Collections.Generic;
using System.Linq;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Components.Sectional.Quiz
{
    public class MultipleChoiceBase : ComponentBase
    {
        [Parameter]
        public IList<QuizAnswerModel> Model { get; set; }

        protected void OnChange(ChangeEventArgs e, int answerId)
        {
            if (Model is null)
            {
                return;
            }

            // A checkbox change event carries a boolean. Unticking stores null rather than "N", so
            // answers here are either "Y" or null. An Id that is not in the list is ignored.
            bool? isChecked = (bool?)e.Value;
            var selected = Model.FirstOrDefault(x => x.Id == answerId);
            if (selected != null)
            {
                selected.Answer = isChecked is true ? "Y" : null;
            }
        }
    }
}
