/*
 * Writes the checkbox's new state back to the question model, doing nothing when the model is
 * missing or the event carries a null value.
 */
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections.Questionnaire;
using Microsoft.AspNetCore.Components;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Components.Sectional.Questionnaire;

public class CheckboxBase : ComponentBase
{
    [Parameter] public QuestionnaireQuestionModel? Model { get; set; }

    protected void OnChange(ChangeEventArgs e)
    {
        if (Model is null)
            return;

        // A null value leaves IsChecked unchanged.
        var isChecked = (bool?)e.Value;
        if (isChecked.HasValue)
        {
            Model.IsChecked = isChecked.Value;
        }
    }
}
