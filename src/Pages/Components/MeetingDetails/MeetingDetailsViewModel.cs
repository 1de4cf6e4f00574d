/*
 * Abstract view model behind the meeting details panel: subclasses implement Load, and LoadData
 * builds the display model from visitor info. Each redirect removes the target screen from the
 * visitor's skip list, fires the matching trigger on the shared page state, then shows the screen
 * through navigation. The picture, host and visitor type redirects are first checked against the
 * flow type and the screens skipped at start. Previous and next fire their trigger and go to
 * whatever state results.
 */
using System;
using System.Linq;
using zalsaRel.Core.AppFlow.Model;
using zalsaRel.SignInApp.WebApi.Dto.Constants;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;
using zalsaRel.SignInApp.WebApp.Pages.Components.MeetingDetails.Models;

namespace zalsaRel.SignInApp.WebApp.Pages.Components.MeetingDetails
{
    // Naming the class as a ViewModel because of SonarQube issue, when checking Dependency Injections
    public abstract class MeetingDetailsViewModel
    {
        private readonly IContentPageNavigation _navigation;
        private readonly IContentPageState _state;

        /// <summary>
        /// Starts as an empty model until LoadData replaces it.
        /// </summary>
        public MeetingDetailsModel? Model { get; set; } = new();

        protected MeetingDetailsViewModel(IContentPageNavigation navigation, IContentPageState state)
        {
            _navigation = navigation;
            _state = state;
        }

        public abstract void Load();

        public virtual void RedirectToVisitorDetails()
        {
            // Both the details screen and the check-in form are cleared from the skip list, and
            // this redirect has no flow check.
            _state.Visitor.RemoveScreensToSkip(
                ModelStates.VisitorDetails,
                ModelStates.VisitorCheckInForm);

            _state.ChangeState(TriggerType.OpenVisitorDetailsScreen);
            _navigation.ChangeScreen(ModelStates.VisitorDetails);
        }

        public virtual void RedirectToPictureTaking()
        {
            if (CanRedirectToChangePicture() == false) { return; }

            _state.Visitor.RemoveScreensToSkip(ModelStates.PictureTaking);
            _state.ChangeState(TriggerType.OpenPictureTakingScreen);
            _navigation.ChangeScreen(ModelStates.PictureTaking);
        }

        public virtual void RedirectToHostSelection()
        {
            if (CanRedirectToState(ModelStates.HostSelection) == false) { return; }

            _state.Visitor.RemoveScreensToSkip(ModelStates.HostSelection);
            _state.ChangeState(TriggerType.OpenHostSelectionScreen);
            _navigation.ChangeScreen(ModelStates.HostSelection);
        }

        public virtual void RedirectToVisitorTypeSelection()
        {
            if (CanRedirectToState(ModelStates.VisitorTypeSelection) == false) { return; }

            _state.Visitor.RemoveScreensToSkip(ModelStates.VisitorTypeSelection);
            _state.ChangeState(TriggerType.OpenVisitorTypeSelectionScreen);
            _navigation.ChangeScreen(ModelStates.VisitorTypeSelection);
        }

        public void OnPrevious()
        {
            _state.ChangeState(TriggerType.PreviousButtonClicked);
            // The target screen is read only after the trigger has moved the state.
            _navigation.ChangeScreen(_state.CurrentState);
        }

        public void OnNext()
        {
            _state.ChangeState(TriggerType.NextButtonClicked);
            _navigation.ChangeScreen(_state.CurrentState);
        }

        public string GetPictureCssClass()
        {
            // The pointer class is added only when the picture can be changed.
            return CanRedirectToChangePicture() == false ? "main-visitor-image" : "main-visitor-image pointer";
        }

        internal void LoadData(VisitorInfo? visitorInfo)
        {
            // A null visitor keeps the current model instead of clearing it.
            if (visitorInfo == null) { return; }
            Model = MeetingDetailsBuilder.ToModel(visitorInfo);
        }

        internal bool CanRedirectToState(ModelStates screen)
        {
            // visitor can not navigate to one its initial screens if is a self-guided or guided by other visitor flow
            // e.g.: a visitor can not navigate to Visitor Type Selection, if the provided guided by visitor QR code attribute Contains Visitor Type item

            if (_state.ApplicationFlowInfo.FlowType
                is FlowType.SelfGuided or FlowType.VisitorGuided == false) { return true; }
            // This is reached only in self-guided or visitor-guided flows, where a screen is
            // blocked exactly when it is in the initial skip list; other flows allow every screen.
            if (_state.InitialScreensToSkip.Contains(screen) == false) { return true; }

            return false;
        }

        internal bool CanRedirectToChangePicture()
        {
            // Unlike CanRedirectToState, self-guided and visitor-guided flows are refused here
            // whatever the skip lists hold, once the feature is enabled.
            if (_state.SiteConfiguration.Features.PictureTaking.IsEnabled == false) { return false; }

            if (_state.ApplicationFlowInfo.FlowType
                is FlowType.SelfGuided or FlowType.VisitorGuided) { return false; }
            if (_state.InitialScreensToSkip.Contains(ModelStates.PictureTaking) == false) { return true; }

            // Picture taking was skipped at start, so it is allowed only once the visitor's own
            // skip list no longer holds it.
            return _state.Visitor.ScreensToSkip.Contains(ModelStates.PictureTaking) == false;
        }
    }
}
