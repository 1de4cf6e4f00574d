/*
 * Fills the labels for the vaccination yes/no question from the screen parameters, falling back to
 * "word_yes" and "word_no" when the screen supplies no button labels.
 */
using zalsaRel.Core.AppFlow.Model;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.VaccinationCheck.Components
{
    public sealed class VaccinationQuestionViewModel
    {
        public string TitleLabelId { get; set; }

        public string TextToShowId { get; set; }

        public string YesButtonLabelId { get; set; }

        public string NoButtonLabelId { get; set; }

        public bool VaccinationQrScanning { get; set; }

        public void Load(VaccinationCheckScreen parameters)
        {
            TitleLabelId = "vaccine_screen_header";
            // TextToShow is copied as it is, with no fallback, so it can be null.
            TextToShowId = parameters.TextToShow;
            YesButtonLabelId = parameters.YesButtonLabelId ?? "word_yes";
            NoButtonLabelId = parameters.NoButtonLabelId ?? "word_no";
            VaccinationQrScanning = parameters.VaccinationQrScanning;
        }
    }
}
