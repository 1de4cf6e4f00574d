using System.Collections.Generic;
using System.Linq;
using Stateless;
using zalsaRel.Core.AppFlow.Interfaces;
using zalsaRel.Core.AppFlow.Model;

namespace zalsaRel.Core.AppFlow.Logic;

/// <summary>
/// Walks a screen flow with a Stateless machine whose states are the flow's nodes (several nodes may share
/// a ModelStates value). Data conditions are judged by the subclass.
/// </summary>
public abstract class AppStateMachineBase
{
    private static readonly Dictionary<TriggerType, ScreenType> OpenTriggerTargets = new()
    {
        [TriggerType.OpenVisitorDetailsScreen] = ScreenType.BasicDetailsScan,
        [TriggerType.OpenPictureTakingScreen] = ScreenType.PictureTaking,
        [TriggerType.OpenHostSelectionScreen] = ScreenType.SearchHost,
        [TriggerType.OpenVisitorTypeSelectionScreen] = ScreenType.VisitTypeSelection
    };

    // The state before the first node.
    private readonly ScreenFlowNode _none = new(0, ModelStates.None, null);
    private readonly IReadOnlyList<ScreenFlowNode> _nodes;
    // Nodes entered before the current one, passed-over nodes included.
    private readonly Stack<ScreenFlowNode> _history = new();
    private readonly StateMachine<ScreenFlowNode, TriggerType> _machine;

    protected AppStateMachineBase(IScreenFlow screenFlow)
    {
        _nodes = screenFlow.Nodes;
        _machine = new StateMachine<ScreenFlowNode, TriggerType>(_none);

        foreach (var node in _nodes.Prepend(_none))
        {
            var state = _machine.Configure(node)
                .PermitDynamic(TriggerType.Next, () => Next(node))
                .PermitDynamic(TriggerType.Previous, () => _history.Count > 0 ? _history.Pop() : node)
                .PermitDynamic(TriggerType.Reset, Reset);

            foreach (var (trigger, screenType) in OpenTriggerTargets)
            {
                state.PermitDynamic(trigger, () => Open(node, screenType));
            }
        }
    }

    public ModelStates CurrentState => _machine.State.State;

    public IDeviceScreen CurrentStateParameters => _machine.State.Screen;

    public void FireTrigger(TriggerType trigger) => _machine.Fire(trigger);

    protected abstract bool CheckCondition<T>(IFlowCondition<T> condition);

    private ScreenFlowNode First => _nodes.Count > 0 ? _nodes[0] : _none;

    private ScreenFlowNode Next(ScreenFlowNode current)
    {
        if (current == _none) return First;

        var path = Walk(current);
        if (path.Count == 0) return current;

        foreach (var node in path.Prepend(current).SkipLast(1))
        {
            _history.Push(node);
        }

        return path[^1];
    }

    /// <summary>
    /// The nodes that Next passes from the given node, ending with the one it stops at; empty when no edge
    /// holds. An unsatisfied skippable edge passes over its target, and stops there when the target's own
    /// Next leads nowhere.
    /// </summary>
    private List<ScreenFlowNode> Walk(ScreenFlowNode node)
    {
        foreach (var edge in node.Next)
        {
            if (Holds(edge.Condition)) return new List<ScreenFlowNode> { edge.Target };

            if (edge.Condition is DataFieldCondition { AllowToSkipActivityWhenUnsatisfied: true })
            {
                var path = Walk(edge.Target);
                path.Insert(0, edge.Target);
                return path;
            }
        }

        return new List<ScreenFlowNode>();
    }

    private bool Holds(object condition) => condition switch
    {
        null => true,
        FallbackCondition fallback => !fallback.OtherConditions.Any(other => other != null && Holds(other)),
        _ => CheckCondition((IFlowCondition<string>)condition)
    };

    private ScreenFlowNode Reset()
    {
        _history.Clear();
        return First;
    }

    private ScreenFlowNode Open(ScreenFlowNode current, ScreenType screenType)
    {
        var target = _nodes.FirstOrDefault(node => node.Screen?.ScreenType == screenType);
        if (target == null) return current;

        if (current != _none) _history.Push(current);
        return target;
    }
}
