/*
 * Rebuilds a screen flow from its DTO form in two passes: first one node per DTO node in the same
 * order, then the edges, whose targets are looked up by id among the new nodes and whose
 * conditions become runtime condition objects. Building every node before any edge lets edges
 * point forward, backward or at their own node.
 */
using System.Collections.Generic;
using System.Linq;
using zalsaRel.Core.AppFlow.Interfaces;
using zalsaRel.Core.AppFlow.Model;

namespace zalsaRel.Core.AppFlow.Logic;

public class ScreenFlowTree : IScreenFlow
{
    private readonly List<ScreenFlowNode> _nodes = new();

    public ScreenFlowTree(string name)
    {
        Name = name;
    }

    public string Name { get; }

    public IReadOnlyList<ScreenFlowNode> Nodes => _nodes;

    public IScreenFlow RestoreFromDTO(ScreenFlowTreeDTO dto)
    {
        // Clearing lets a second restore replace the flow; Nodes hands out this same list, so
        // earlier readers see the change.
        _nodes.Clear();
        _nodes.AddRange(dto.Nodes.Select(node => new ScreenFlowNode(node.Id, node.State, node.Screen)));

        // ToDictionary throws on duplicate ids, and the lookup below throws KeyNotFoundException
        // for an edge naming an unknown id.
        var nodesById = _nodes.ToDictionary(node => node.Id);
        // Zip pairs each DTO with the node built from it, relying on both lists keeping the same
        // order.
        foreach (var (nodeDto, node) in dto.Nodes.Zip(_nodes))
        {
            node.Next.AddRange(nodeDto.Next.Select(edge =>
                new ScreenFlowEdge(nodesById[edge.NodeId], RestoreCondition(edge.Condition))));
        }

        return this;
    }

    /// <summary>
    /// A null condition, or any other subclass, matches the last arm and becomes null, which the
    /// state machine treats as always holding.
    /// </summary>
    private static object RestoreCondition(ScreenFlowConditionBaseDTO dto) => dto switch
    {
        DataFieldConditionDTO data => new DataFieldCondition
        {
            DataFieldId = data.DataFieldId,
            ExpectedValue = data.ExpectedValue,
            Operator = data.Operator,
            AllowToSkipActivityWhenUnsatisfied = data.AllowToSkipActivityWhenUnsatisfied
        },
        FallbackConditionDTO fallback => new FallbackCondition
        {
            OtherConditions = fallback.OtherConditions.Select(RestoreCondition).ToArray()
        },
        _ => null
    };
}

/// <summary>
/// Nodes compare by reference, so two nodes with equal Id and State remain separate machine states.
/// </summary>
public class ScreenFlowNode
{
    public ScreenFlowNode(int id, ModelStates state, IDeviceScreen screen)
    {
        Id = id;
        State = state;
        Screen = screen;
    }

    public int Id { get; }

    public ModelStates State { get; }

    public IDeviceScreen Screen { get; }

    /// <summary>
    /// Outgoing edges, in the order they are tried.
    /// </summary>
    public List<ScreenFlowEdge> Next { get; } = new();

    // The state's name in Stateless's graph.
    public override string ToString() => $"{State}_{Id}";
}

/// <param name="Condition">A DataFieldCondition, a FallbackCondition, or null for always.</param>
public record ScreenFlowEdge(ScreenFlowNode Target, object Condition);
