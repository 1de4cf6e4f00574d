/*
 * Runs AppStateMachineBase through small screen-flow trees built from node DTOs and checks which
 * state each trigger leads to. Start restores a ScreenFlowTree from the DTOs and wraps it in
 * TestMachine, which judges conditions against a plain dictionary of field values. Visit builds
 * the seven-node visit flow most tests share, and Fire repeats one trigger. A new machine is
 * expected to be in ModelStates.None, so the first Next only enters node 1, and every count passed
 * to Fire includes that step.
 */
using zalsaRel.Core.AppFlow.Interfaces;
using zalsaRel.Core.AppFlow.Logic;
using zalsaRel.Core.AppFlow.Model;
using Xunit;

namespace SignInApp.Tests.AppFlow;

public class StateMachineTests
{
    private class TestMachine : AppStateMachineBase
    {
        private readonly Dictionary<string, string> _data;

        public TestMachine(IScreenFlow flow, Dictionary<string, string> data) : base(flow) => _data = data;

        /// <summary>
        /// Only data-field conditions are judged here. Any other condition type, or a field missing
        /// from the dictionary, counts as not holding.
        /// </summary>
        protected override bool CheckCondition<T>(IFlowCondition<T> condition) =>
            condition is DataFieldCondition c && _data.TryGetValue(c.DataFieldId, out var value) && c.Check(value);
    }

    private static ScreenFlowNodeDTO Node(int id, ModelStates state, IDeviceScreen screen, params ScreenFlowEdgeDTO[] next) =>
        new() { Id = id, State = state, Screen = screen, Next = next.ToList() };

    /// <summary>
    /// A null condition is followed without a check: the first test expects node 1's bare edge to
    /// lead to node 2.
    /// </summary>
    private static ScreenFlowEdgeDTO To(int nodeId, ScreenFlowConditionBaseDTO condition = null) =>
        new() { NodeId = nodeId, Condition = condition };

    /// <summary>
    /// With skip set, an unsatisfied condition lets the flow pass over the edge's target instead of
    /// stopping before it.
    /// </summary>
    private static DataFieldConditionDTO If(string field, Operator op, string value, bool skip = false) =>
        new() { DataFieldId = field, Operator = op, ExpectedValue = value, AllowToSkipActivityWhenUnsatisfied = skip };

    private static TestMachine Start(Dictionary<string, string> data, params ScreenFlowNodeDTO[] nodes) =>
        new(new ScreenFlowTree("t").RestoreFromDTO(new ScreenFlowTreeDTO { Nodes = nodes.ToList() }), data);

    // 1 → 2 → (3 if Type == Contractor | 4 otherwise) → 5 (skipped unless Photo == Yes) → 6 → 7
    private static TestMachine Visit(Dictionary<string, string> data, Operator op = Operator.Equal) => Start(data,
        Node(1, ModelStates.WelcomeMessage, new GreetingsScreen(), To(2)),
        Node(2, ModelStates.VisitorTypeSelection, new VisitorTypeSelectionScreen(),
            To(3, If("Type", op, "Contractor")),
            To(4, new FallbackConditionDTO { OtherConditions = new ScreenFlowConditionBaseDTO[] { If("Type", op, "Contractor") } })),
        Node(3, ModelStates.Immunization, new VaccinationCheckScreen(), To(4)),
        Node(4, ModelStates.VisitorDetails, new VisitorDetailsScreen(), To(5, If("Photo", Operator.Equal, "Yes", skip: true))),
        Node(5, ModelStates.PictureTaking, new PictureTakingScreen(), To(6)),
        Node(6, ModelStates.HostSelection, new HostSelectionScreen(), To(7)),
        Node(7, ModelStates.Success, new VirtualEndScreen()));

    private static void Fire(TestMachine machine, int times, TriggerType trigger = TriggerType.Next)
    {
        for (var i = 0; i < times; i++) machine.FireTrigger(trigger);
    }

    [Fact]
    public void Next_EntersFirstNodeFromNone_ThenFollowsEdges()
    {
        var machine = Visit(new());
        Assert.Equal(ModelStates.None, machine.CurrentState);

        // From None, Next enters node 1 and exposes that node's screen object as the state
        // parameters. NextButtonClicked then follows an edge just as Next does.
        machine.FireTrigger(TriggerType.Next);
        Assert.Equal(ModelStates.WelcomeMessage, machine.CurrentState);
        Assert.IsType<GreetingsScreen>(machine.CurrentStateParameters);

        machine.FireTrigger(TriggerType.NextButtonClicked);
        Assert.Equal(ModelStates.VisitorTypeSelection, machine.CurrentState);
    }

    [Theory]
    [InlineData(Operator.Equal, "Contractor", ModelStates.Immunization)]
    [InlineData(Operator.Equal, "Visitor", ModelStates.VisitorDetails)]
    [InlineData(Operator.NotEqual, "Visitor", ModelStates.Immunization)]
    public void Next_TakesFirstHoldingEdge_ElseTheFallback(Operator op, string type, ModelStates expected)
    {
        var machine = Visit(new() { ["Type"] = type }, op);
        // Three Nexts go None, 1, 2, then branch. With NotEqual and Type "Visitor", the test Type
        // != "Contractor" holds, so the first edge, to Immunization, wins. With Equal and
        // "Visitor" that edge fails, and so does the fallback's inner condition, so the fallback
        // leads to VisitorDetails.
        Fire(machine, 3);
        Assert.Equal(expected, machine.CurrentState);
    }

    [Theory]
    [InlineData("yes", ModelStates.WelcomeMessage)]
    [InlineData("no", ModelStates.YesNoChoice)]
    public void Fallback_HoldsWhenNoneOfItsOtherConditionsHolds_IgnoringNulls(string b, ModelStates expected)
    {
        // A is "no", so the edge to node 2 fails, and the null entry in the fallback list is
        // expected to be ignored. With B "yes" the fallback's other condition holds, no edge is
        // taken, and the machine stays on WelcomeMessage. With B "no" it reaches YesNoChoice.
        var machine = Start(new() { ["A"] = "no", ["B"] = b },
            Node(1, ModelStates.WelcomeMessage, new GreetingsScreen(),
                To(2, If("A", Operator.Equal, "yes")),
                To(3, new FallbackConditionDTO { OtherConditions = new ScreenFlowConditionBaseDTO[] { null, If("B", Operator.Equal, "yes") } })),
            Node(2, ModelStates.GenericText, new GenericTextScreen()),
            Node(3, ModelStates.YesNoChoice, new YesNoChoiceScreen()));
        Fire(machine, 2);
        Assert.Equal(expected, machine.CurrentState);
    }

    [Fact]
    public void Skippable_UnsatisfiedEdge_LeadsPastItsTarget_WhichPreviousRevisits()
    {
        var machine = Visit(new() { ["Type"] = "Visitor", ["Photo"] = "No" });
        // The fourth Next leaves VisitorDetails. The skippable Photo edge fails because Photo is
        // "No", so the machine passes PictureTaking and lands on HostSelection.
        Fire(machine, 4);
        Assert.Equal(ModelStates.HostSelection, machine.CurrentState);

        // Previous still returns to the passed-over PictureTaking node, and Back goes one further,
        // to VisitorDetails.
        machine.FireTrigger(TriggerType.Previous);
        Assert.Equal(ModelStates.PictureTaking, machine.CurrentState);
        machine.FireTrigger(TriggerType.Back);
        Assert.Equal(ModelStates.VisitorDetails, machine.CurrentState);
    }

    [Fact]
    public void Skippable_UnsatisfiedEdge_StopsAtTarget_WhenTargetLeadsNowhere()
    {
        // The data has no "A", so the skippable condition fails. Node 2 has no edges to pass on
        // through, so the machine stops on it.
        var machine = Start(new(),
            Node(1, ModelStates.WelcomeMessage, new GreetingsScreen(), To(2, If("A", Operator.Equal, "yes", skip: true))),
            Node(2, ModelStates.Success, new VirtualEndScreen()));
        Fire(machine, 2);
        Assert.Equal(ModelStates.Success, machine.CurrentState);
    }

    [Fact]
    public void Stays_WhenNoEdgeNoHistoryOrNoTargetScreen()
    {
        var machine = Start(new(), Node(1, ModelStates.WelcomeMessage, new GreetingsScreen()));
        machine.FireTrigger(TriggerType.Previous);
        Assert.Equal(ModelStates.None, machine.CurrentState);

        // The first Next enters node 1. Each later trigger finds no edge, no history or no
        // PictureTaking node, and leaves the machine there.
        foreach (var trigger in new[] { TriggerType.Next, TriggerType.Next, TriggerType.PreviousButtonClicked, TriggerType.OpenPictureTakingScreen })
        {
            machine.FireTrigger(trigger);
            Assert.Equal(ModelStates.WelcomeMessage, machine.CurrentState);
        }
    }

    [Fact]
    public void Reset_GoesToFirstNode_AndClearsHistory()
    {
        var machine = Visit(new() { ["Type"] = "Contractor" });
        Fire(machine, 4);
        machine.FireTrigger(TriggerType.Reset);
        Assert.Equal(ModelStates.WelcomeMessage, machine.CurrentState);

        // Four Nexts reached VisitorDetails through Immunization. After Reset, Previous has no
        // history left to go back through.
        machine.FireTrigger(TriggerType.Previous);
        Assert.Equal(ModelStates.WelcomeMessage, machine.CurrentState);
    }

    [Theory]
    [InlineData(TriggerType.OpenVisitorTypeSelectionScreen, ModelStates.VisitorTypeSelection, ModelStates.Immunization)]
    [InlineData(TriggerType.OpenVisitorDetailsScreen, ModelStates.VisitorDetails, ModelStates.PictureTaking)]
    [InlineData(TriggerType.OpenPictureTakingScreen, ModelStates.PictureTaking, ModelStates.HostSelection)]
    [InlineData(TriggerType.OpenHostSelectionScreen, ModelStates.HostSelection, ModelStates.Success)]
    public void OpenScreen_GoesToItsNode_ThenBackOrOnFromThere(TriggerType trigger, ModelStates opened, ModelStates next)
    {
        var machine = Visit(new() { ["Type"] = "Contractor", ["Photo"] = "Yes" });
        Fire(machine, 1);
        // Each Open trigger jumps to the node holding its screen's state, and Previous then comes
        // back to WelcomeMessage.
        machine.FireTrigger(trigger);
        Assert.Equal(opened, machine.CurrentState);

        machine.FireTrigger(TriggerType.Previous);
        Assert.Equal(ModelStates.WelcomeMessage, machine.CurrentState);

        machine.FireTrigger(trigger);
        // Next follows the opened node's own edges. For example, from VisitorTypeSelection the
        // Contractor data leads to Immunization, and from VisitorDetails the Photo "Yes" edge
        // reaches PictureTaking.
        machine.FireTrigger(TriggerType.Next);
        Assert.Equal(next, machine.CurrentState);
    }
}
