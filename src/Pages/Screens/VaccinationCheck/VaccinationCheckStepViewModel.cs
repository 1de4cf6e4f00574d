/*
 * Drives the vaccination check step's flow. Load reads the current screen parameters; when there
 * are none it passes straight through in the direction the user was travelling, and otherwise it
 * shows only a Previous layout button. A yes answer either opens the QR upload sub-view or
 * advances, a no answer advances, and each records "Yes" or "No" under the screen's
 * ResultFieldKey. Previous closes the upload sub-view first, before it leaves the screen.
 */
using zalsaRel.Core.AppFlow.Model;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.VaccinationCheck
{
    public sealed class VaccinationCheckStepViewModel
    {
        private readonly IContentPageNavigation _navigation;
        private readonly IContentPageState _state;

        public VaccinationCheckScreen Parameters { get; set; }

        public bool ShowVaccineQrCodeUpload { get; set; }

        public VaccinationCheckStepViewModel(IContentPageNavigation navigation, IContentPageState state)
        {
            if (navigation == null || state == null)
            {
                throw new ArgumentException("Missing injected services");
            }

            _navigation = navigation;
            _state = state;
        }

        public void Load()
        {
            Parameters = _state.CurrentParameters as VaccinationCheckScreen;

            if (ShouldSkipScreen(Parameters))
            {
                // Repeating the last direction keeps a skipped screen from bouncing: arriving here
                // via Previous keeps going back instead of moving forward again.
                if (_state.PreviousTriggerType == TriggerType.Previous)
                {
                    OnPrevious();
                }
                else
                {
                    OnNext();
                }

                return;
            }

            SetupLayoutButtons();
        }

        public void OnPrevious()
        {
            if (ShowVaccineQrCodeUpload)
            {
                ShowVaccineQrCodeUpload = false;
            }
            else
            {
                // The state is advanced before ChangeScreen so that navigation receives the new
                // CurrentState.
                _state.ChangeState(TriggerType.Previous);

                _navigation.ChangeScreen(_state.CurrentState);
            }
        }

        public void OnNext()
        {
            _state.ChangeState(TriggerType.Next);

            _navigation.ChangeScreen(_state.CurrentState);
        }

        public void OnYesClicked()
        {
            _state.Visitor.AddOrReplaceCustomData(Parameters.ResultFieldKey, "Yes");

            // The answer is saved before this branch, so it stays recorded even while the upload
            // sub-view is open.
            if (Parameters.VaccinationQrScanning)
            {
                ShowVaccineQrCodeUpload = true;
            }
            else
            {
                OnNext();
            }
        }

        public void OnNoClicked()
        {
            _state.Visitor.AddOrReplaceCustomData(Parameters.ResultFieldKey, "No");

            OnNext();
        }

        private void SetupLayoutButtons()
        {
            var buttons = new List<LayoutButtonType>
            {
                LayoutButtonType.Previous
            };

            _navigation.ChangeButtons(buttons);
        }

        private static bool ShouldSkipScreen(VaccinationCheckScreen parameters)
        {
            return parameters == null;
        }
    }
}
