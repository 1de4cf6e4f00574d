/*
 * Implements IContentStateMachine with no flow: it always reports state None, returns a new
 * GreetingsScreen on each read and ignores triggers and visitor info.
 */
using zalsaRel.Core.AppFlow.Interfaces;
using zalsaRel.Core.AppFlow.Model;

namespace zalsaRel.SignInApp.WebApp.Application.ContentPage.State.StateMachine;

public class NullStateMachine : IContentStateMachine
{
    public ModelStates CurrentState => ModelStates.None;

    public IDeviceScreen CurrentStateParameters => new GreetingsScreen();

    public void ChangeState(TriggerType trigger)
    {
    }

    public void BindVisitorInfo(VisitorInfo visitorInfo)
    {
    }
}
