/*
 * After the base initialization, copies the question's texts from the view model's parameters into
 * Question.
 */
using Microsoft.Extensions.Localization;
using zalsaRel.SignInApp.WebApp.Pages.Screens.VaccinationCheck.Components;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.VaccinationCheck
{
    public partial class VaccinationCheckStep
    {
        [Inject] private IStringLocalizer L10N { get; set; }

        /// <summary>
        /// The question's texts and button labels from the screen's parameters.
        /// </summary>
        protected VaccinationQuestionViewModel Question { get; } = new VaccinationQuestionViewModel();

        protected override void OnInitialized()
        {
            base.OnInitialized();

            // Without parameters, Question keeps its default values.
            if (ViewModel.Parameters != null) Question.Load(ViewModel.Parameters);
        }
    }
}
