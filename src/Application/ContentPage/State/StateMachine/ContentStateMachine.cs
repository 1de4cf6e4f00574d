/*
 * Wraps the app flow state machine, passing its current state and screen through and keeping the
 * bound visitor so ChangeState can skip screens. BindVisitorInfo has to run before ChangeState
 * reaches any state other than None, because the skip check reads the visitor's ScreensToSkip.
 */
using System.Collections.Generic;
using zalsaRel.Core.AppFlow.Interfaces;
using zalsaRel.Core.AppFlow.Model;

namespace zalsaRel.SignInApp.WebApp.Application.ContentPage.State.StateMachine;

public partial class ContentStateMachine : IContentStateMachine
{
    private readonly AppStateMachine _baseStateMachine;

    private VisitorInfo _visitorInfo;

    public ModelStates CurrentState => _baseStateMachine.CurrentState;

    public IDeviceScreen CurrentStateParameters => _baseStateMachine.CurrentStateParameters;

    private readonly IEnumerable<ModelStates> _defaultStatesToSkip = new HashSet<ModelStates>
    {
        ModelStates.ChangeVisitorType,
        ModelStates.ChangeVisitorDetails,
        ModelStates.ChangePicture
    };

    public void BindVisitorInfo(VisitorInfo visitorInfo)
    {
        _visitorInfo = visitorInfo;
        _baseStateMachine.BindVisitorInfo(visitorInfo);
    }

    /// <summary>
    /// While ShouldSkipState says to skip, fires the same trigger again from each state it lands
    /// on, so one call can move through several states. Reaching None ends the loop at once without
    /// the skip check.
    /// </summary>
    public void ChangeState(TriggerType trigger)
    {
        bool shouldSkipState;
        do
        {
            var currentState = _baseStateMachine.CurrentState;
            _baseStateMachine.FireTrigger(trigger);
            var nextState = _baseStateMachine.CurrentState;

            if (nextState == ModelStates.None)
            {
                return;
            }

            shouldSkipState = ShouldSkipState(CurrentStateParameters.IsEnabled, trigger, nextState, currentState,
                _defaultStatesToSkip, _visitorInfo.ScreensToSkip);
        } while (shouldSkipState);
    }
}
