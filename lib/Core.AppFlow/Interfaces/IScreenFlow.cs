using System.Collections.Generic;
using zalsaRel.Core.AppFlow.Logic;

namespace zalsaRel.Core.AppFlow.Interfaces;

public interface IScreenFlow
{
    /// <summary>
    /// The flow's nodes; the first one is where the flow starts.
    /// </summary>
    IReadOnlyList<ScreenFlowNode> Nodes { get; }
}
