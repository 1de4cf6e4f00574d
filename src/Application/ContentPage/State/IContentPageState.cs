/*
 * Holds one run of the flow: the current screen and its parameters, the visitor, the site
 * configuration, legal documents and completion data, plus the step counter behind the progress
 * display. ContentPageViewModel.Load calls Initialize first, then reads SiteConfiguration and
 * moves to the first screen with ChangeState(TriggerType.Next).
 */
#nullable enable
using System;
using System.Collections.Generic;
using zalsaRel.Core.AppFlow.Interfaces;
using zalsaRel.Core.AppFlow.Model;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.SiteConfiguration;
using zalsaRel.SignInApp.WebApi.Dto.Backend.ReturningVisitorDetails;
using zalsaRel.SignInApp.WebApi.Dto.Constants;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models;

namespace zalsaRel.SignInApp.WebApp.Application.ContentPage.State
{
    public interface IContentPageState
    {
        ModelStates CurrentState { get; }
        TriggerType PreviousTriggerType { get; }
        IDeviceScreen CurrentParameters { get; }
        Guid DeviceId { get; }
        VisitorInfo Visitor { get; }
        ApplicationFlowInfo ApplicationFlowInfo { get; }
        SiteConfigurationDto SiteConfiguration { get; }
        List<LegalDocumentModel> LegalDocuments { get; }
        List<ModelStates> InitialScreensToSkip { get; }
        string HardwareId { get; }
        Consumer Consumer { get; }
        CompletionInfo CompletionInfo { get; }

        void Initialize(InitializeAppDto? initialData, Consumer consumer, ApplicationFlowInfo flowInfo);
        /// <summary>
        /// Screens move the flow with this and then hand CurrentState to navigation, as
        /// GreetingsStepViewModel.OnNext does.
        /// </summary>
        void ChangeState(TriggerType trigger);
        void ApplyReturningVisitorDetails(ReturningVisitorDetailsDto? visitorDetails);
        void RestoreVisitorInfoState();

        /// <summary>
        /// ContentPageBase re-renders on each step change.
        /// </summary>
        event Action<int> OnStepChanged;
        int CountSteps { get; }
        int CurrentStep { get; }
        void GoToStep(int step);
        void CalculateCountSteps(IEnumerable<ModelStates>? screensToSkip = null);
        void AddDefaultStateIfNotExist(ModelStates state);
    }
}
