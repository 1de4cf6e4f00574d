/*
 * Serialized screen flow: nodes in start-first order, each with its id, state, screen and outgoing
 * edges, where an edge names its target by id instead of holding it.
 */
using System.Collections.Generic;
using zalsaRel.Core.AppFlow.Interfaces;
using zalsaRel.Core.AppFlow.Model;

namespace zalsaRel.Core.AppFlow.Logic;

public class ScreenFlowTreeDTO
{
    public List<ScreenFlowNodeDTO> Nodes { get; set; } = new();
}

public class ScreenFlowNodeDTO
{
    public int Id { get; set; }

    public ModelStates State { get; set; }

    public IDeviceScreen Screen { get; set; }

    public List<ScreenFlowEdgeDTO> Next { get; set; } = new();
}

public class ScreenFlowEdgeDTO
{
    public int NodeId { get; set; }

    /// <summary>
    /// Null when the edge is always taken.
    /// </summary>
    public ScreenFlowConditionBaseDTO Condition { get; set; }
}
