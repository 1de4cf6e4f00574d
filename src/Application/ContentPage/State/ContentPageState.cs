/*
 * Keeps the state of the sign-in content flow: the screen state machine, site configuration,
 * device and visitor data, and a step counter for progress display. The three-argument Initialize
 * builds the state machine from the initial app data and binds the shared VisitorInfo to it.
 * ChangeState fires a trigger, then moves the step counter according to the trigger and the
 * resulting state, raising OnStepChanged. Returning-visitor details are merged into the visitor
 * and snapshotted as JSON so later edits can be detected, and a Reset trigger rebuilds the visitor
 * from the stored initial data.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using zalsaRel.Core.AppFlow.Interfaces;
using zalsaRel.Core.AppFlow.Logic;
using zalsaRel.Core.AppFlow.Model;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.SiteConfiguration;
using zalsaRel.SignInApp.WebApi.Dto.Backend.ReturningVisitorDetails;
using zalsaRel.SignInApp.WebApi.Dto.Backend.VisitorInfo;
using zalsaRel.SignInApp.WebApi.Dto.Constants;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State.StateMachine;
using zalsaRel.SignInApp.WebApp.Application.Extensions;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Logic;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models;
using Newtonsoft.Json;
using static System.Guid;

namespace zalsaRel.SignInApp.WebApp.Application.ContentPage.State
{
    public class ContentPageState : IContentPageState
    {
        #region Private fields

        private IContentStateMachine _stateMachine = new NullStateMachine();
        private SiteConfigurationDto _siteConfiguration = new SiteConfigurationDto();
        private Guid _deviceId;
        private List<LegalDocumentModel> _legalDocuments = new List<LegalDocumentModel>();
        private Consumer _consumer;
        private ApplicationFlowInfo _applicationFlowInfo = new ApplicationFlowInfo();
        private readonly CompletionInfo _completionInfo = new CompletionInfo();
        private readonly VisitorInfo _visitorInfo = new VisitorInfo();
        /// <summary>
        /// Kept so RestoreVisitorInfoState can rebuild the visitor; only the three-argument
        /// Initialize sets it, so that overload has to run before a Reset trigger or a restore.
        /// </summary>
        private InitializeAppDto _initializeAppData;
        private string _hardwareId = string.Empty;
        private List<ModelStates> _initialScreensToSkip = new List<ModelStates>();
        /// <summary>
        /// States that count as progress steps. ReturningVisitorInformation appears twice, so Count
        /// is 11 but only 10 states are distinct; both formulas in CalculateCountSteps give 10 when
        /// nothing is skipped.
        /// </summary>
        private readonly List<ModelStates> _defaultStates = new List<ModelStates>
        {
            ModelStates.ModeSelection,
            ModelStates.ReturningVisitorRoleSelection,
            ModelStates.ReturningVisitorDetails,
            ModelStates.VisitorInfo,
            ModelStates.ReturningVisitorInformation,
            ModelStates.Immunization,
            ModelStates.PhotoTaking,
            ModelStates.RealTimePhotoTaking,
            ModelStates.LegalDocuments,
            ModelStates.ReturningVisitorInformation,
            ModelStates.Success
        };
        private TriggerType _previousTriggerType;
        private int _countSteps;
        private int _currentStep;
        private string? _visitorInfoStr;

        #endregion

        #region Public fields

        public ModelStates CurrentState => _stateMachine.CurrentState;

        public TriggerType PreviousTriggerType => _previousTriggerType;

        public IDeviceScreen CurrentParameters => _stateMachine.CurrentStateParameters;

        public Guid DeviceId => _deviceId;

        public VisitorInfo Visitor => _visitorInfo;

        public ApplicationFlowInfo ApplicationFlowInfo => _applicationFlowInfo;

        public SiteConfigurationDto SiteConfiguration => _siteConfiguration;

        public List<LegalDocumentModel> LegalDocuments => _legalDocuments;

        public List<ModelStates> InitialScreensToSkip => _initialScreensToSkip;

        public string HardwareId => _hardwareId;

        public Consumer Consumer => _consumer;

        public CompletionInfo CompletionInfo => _completionInfo;

        #endregion

        /// <summary>
        /// Sets only the state machine and site configuration; visitor data, legal documents and
        /// the step count keep their current values.
        /// </summary>
        public void Initialize(IContentStateMachine stateMachine, SiteConfigurationDto siteConfigurationDto)
        {
            _stateMachine = stateMachine;
            _siteConfiguration = siteConfigurationDto;
        }

        /// <summary>
        /// Order matters: the visitor is loaded first, SetupScreensToSkip then appends the
        /// configured skips, and the step count is computed last from the resulting skip list.
        /// </summary>
        public void Initialize(InitializeAppDto? initialData, Consumer consumer, ApplicationFlowInfo flowInfo)
        {
            _initializeAppData = initialData;

            _stateMachine = new ContentStateMachine(initialData.ScreenFlow);
            _stateMachine.BindVisitorInfo(_visitorInfo);

            _siteConfiguration = initialData.SiteConfiguration;
            _legalDocuments = LegalDocumentSectionConverter.ToModels(initialData.LegalDocuments);
            _deviceId = initialData.DeviceId;
            _hardwareId = initialData.HardwareId;
            _consumer = consumer;
            _applicationFlowInfo = flowInfo;

            _visitorInfo.SetVisitorInfo(initialData.VisitorInfo);

            SetupScreensToSkip(initialData.ScreensToSkip);
            CalculateCountSteps(_visitorInfo.ScreensToSkip);
        }

        /// <summary>
        /// The state before the trigger is captured first because ChangeStep needs both states;
        /// PreviousTriggerType is recorded for every trigger.
        /// </summary>
        public void ChangeState(TriggerType trigger)
        {
            var prevState = CurrentState;

            _stateMachine.ChangeState(trigger);
            _previousTriggerType = trigger;
            var currentState = CurrentState;
            ChangeStep(trigger, currentState, prevState);
        }

        /// <summary>
        /// Merges rather than replaces: only the parts the details carry are overwritten, skips are
        /// appended, the count is recomputed and the documents to sign are replaced. The snapshot
        /// is taken last so it includes all of this; a null argument changes nothing.
        /// </summary>
        public void ApplyReturningVisitorDetails(ReturningVisitorDetailsDto? visitorDetails)
        {
            if (visitorDetails is null)
            {
                return;
            }

            Visitor.SetVisitorInfo(visitorDetails.VisitorInfo);
            Visitor.AddScreensToSkip(visitorDetails.ScreensToSkip);
            CalculateCountSteps(Visitor.ScreensToSkip);
            SetDocumentsToSign(visitorDetails.DocIdsToSign);

            _visitorInfoStr = JsonConvert.SerializeObject(Visitor);
        }

        /// <summary>
        /// Clears the visitor and reloads it from the initial data, so returning-visitor fields and
        /// skips are dropped; clearing the snapshot makes IsReturningVisitorInfoChanged report true
        /// until details are applied again.
        /// </summary>
        public void RestoreVisitorInfoState()
        {
            _visitorInfo.Reset();
            _visitorInfo.SetVisitorInfo(_initializeAppData.VisitorInfo);

            SetupScreensToSkip(_initializeAppData.ScreensToSkip);
            CalculateCountSteps(_visitorInfo.ScreensToSkip);

            _visitorInfoStr = null;
        }

        /// <summary>
        /// Compares a serialization of every public visitor property with the snapshot; with no
        /// snapshot the result is true, since the serialized text never equals null.
        /// </summary>
        public bool IsReturningVisitorInfoChanged()
        {
            return JsonConvert.SerializeObject(Visitor) != _visitorInfoStr;
        }

        private void SetDocumentsToSign(IEnumerable<Guid>? documentIdsToSign)
        {
            documentIdsToSign ??= Enumerable.Empty<Guid>();
            Visitor.SetDocumentsToSign(documentIdsToSign.ToList());
        }

        #region Steps\Progress

        public event Action<int> OnStepChanged;

        public int CountSteps => _countSteps;

        public int CurrentStep => _currentStep;

        /// <summary>
        /// Next advances one step when the new state is a default state, and reaching Success then
        /// jumps to the last step: with 8 steps at step 5, GoToStep(6) then GoToStep(8). Back steps
        /// down unless the counter equals the last step, so it stays put after Success.
        /// </summary>
        public void ChangeStep(TriggerType trigger, ModelStates currentState, ModelStates prevState)
        {
            switch (trigger)
            {
                case TriggerType.Next:
                    if (currentState.OneOf(_defaultStates))
                    {
                        GoToStep(_currentStep + 1);
                    }

                    if (currentState == ModelStates.Success)
                    {
                        GoToStep(_countSteps);
                    }

                    break;

                case TriggerType.Back:
                    if (_currentStep != _countSteps)
                    {
                        GoToStep(_currentStep - 1);
                    }

                    break;

                case TriggerType.Reset:
                    GoToStep(0); // go to first step
                    RestoreVisitorInfoState();

                    break;
            }
        }

        /// <summary>
        /// Values at or above CountSteps are capped, e.g. GoToStep(12) with 10 steps gives 10;
        /// OnStepChanged fires on every call, even when the value is unchanged.
        /// </summary>
        public void GoToStep(int step)
        {
            _currentStep = step >= _countSteps ? _countSteps : step;
            OnStepChanged?.Invoke(_currentStep);
        }

        /// <summary>
        /// Except yields distinct states, so duplicates in either list are ignored: skipping
        /// PhotoTaking and RealTimePhotoTaking leaves 10 - 2 = 8 steps.
        /// </summary>
        public void CalculateCountSteps(IEnumerable<ModelStates>? screensToSkip = null)
        {
            if (screensToSkip == null)
            {
                _countSteps = _defaultStates.Count - 1;
            }
            else
            {
                _countSteps = _defaultStates.Except(screensToSkip).Count();
            }
        }

        /// <summary>
        /// A new state is appended once, the count recomputed with the visitor's skips and the
        /// counter advanced by one; a state already listed changes nothing.
        /// </summary>
        public void AddDefaultStateIfNotExist(ModelStates state)
        {
            var stateAlreadyExist = _defaultStates.Any(x => x == state);

            if (stateAlreadyExist)
            {
                return;
            }

            _defaultStates.Add(state);
            CalculateCountSteps(Visitor.ScreensToSkip);
            GoToStep(_currentStep + 1);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Enum.Parse is case-sensitive and throws for unknown names. A null or empty list keeps
        /// the previous _initialScreensToSkip and adds nothing to the visitor.
        /// </summary>
        private void SetupScreensToSkip(IEnumerable<string>? skip)
        {
            var statesToSkip = skip?.Select(x => (ModelStates)Enum.Parse(typeof(ModelStates), x)).ToList();

            if (statesToSkip is not null && statesToSkip.Any())
            {
                _initialScreensToSkip = statesToSkip;
                _visitorInfo.AddScreensToSkip(statesToSkip);
            }
        }

        #endregion
    }
}
