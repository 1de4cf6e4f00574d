/*
 * Wraps the screen flow: a trigger moves it to a new state, whose screen parameters it then
 * exposes.
 */
using zalsaRel.Core.AppFlow.Interfaces;
using zalsaRel.Core.AppFlow.Model;

namespace zalsaRel.SignInApp.WebApp.Application.ContentPage.State.StateMachine;

public interface IContentStateMachine
{
    ModelStates CurrentState { get; }

    IDeviceScreen CurrentStateParameters { get; }

    void ChangeState(TriggerType trigger);

    void BindVisitorInfo(VisitorInfo visitorInfo);
}
