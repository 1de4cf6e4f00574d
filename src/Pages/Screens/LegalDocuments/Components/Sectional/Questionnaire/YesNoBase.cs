/*
 * Records a yes/no answer on the question model and marks it dirty, so YesNo can tell an explicit
 * No from a question that has not been answered yet.
 */
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections.Questionnaire;
using Microsoft.AspNetCore.Components;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Components.Sectional.Questionnaire;

public class YesNoBase : ComponentBase
{
    [Parameter] public QuestionnaireQuestionModel? Model { get; set; }

    protected void OnClick(bool isChecked)
    {
        if (Model is null)
            return;

        Model.IsDirty = true;
        Model.IsChecked = isChecked;
    }
}
