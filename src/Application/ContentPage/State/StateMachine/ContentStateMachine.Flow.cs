using System.Collections.Generic;
using System.Linq;
using zalsaRel.Core.AppFlow.Model;

namespace zalsaRel.SignInApp.WebApp.Application.ContentPage.State.StateMachine;

public partial class ContentStateMachine
{
    /// <summary>
    /// Builds the machine from the screen flow JSON of the initial data.
    /// </summary>
    public ContentStateMachine(string flowJson)
    {
        _baseStateMachine = AppStateMachine.CreateFromJson(flowJson);
    }

    /// <summary>
    /// A trigger that did not move is never repeated; otherwise a disabled screen, or one in either
    /// skip list, is passed.
    /// </summary>
    private static bool ShouldSkipState(bool isEnabled, TriggerType trigger, ModelStates next, ModelStates current,
        IEnumerable<ModelStates> defaults, IEnumerable<ModelStates> skips)
    {
        if (next == current)
        {
            return false;
        }

        return !isEnabled || defaults.Contains(next) || skips.Contains(next);
    }
}
