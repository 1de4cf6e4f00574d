/*
 * Checks ContentPageState against one nine-node flow given as JSON. Start initializes it with that
 * flow, a visitor type in the visitor's field data and optional names of screens to skip, and Next
 * fires the Next trigger a given number of times. The tests follow which state and screen
 * parameters each Next reaches and how skipped or disabled screens are passed. They also track how
 * the step count and the current step move under Next, Back, Previous and Reset.
 */
using zalsaRel.Core.AppFlow.Model;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization;
using zalsaRel.SignInApp.WebApi.Dto.Backend.VisitorInfo;
using zalsaRel.SignInApp.WebApi.Dto.Constants;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;
using Xunit;

namespace SignInApp.Tests.Application;

public class ContentStateTests
{
    // Contractors see the vaccine check; GenericText is disabled; ChangePicture is skipped by default.
    private const string Flow = """
        { "Nodes": [
          { "Id": 1, "State": "WelcomeMessage", "Screen": { "ScreenType": "Greetings" }, "Next": [ { "NodeId": 2 } ] },
          { "Id": 2, "State": "VisitorTypeSelection", "Screen": { "ScreenType": "VisitTypeSelection" }, "Next": [
            { "NodeId": 3, "Condition": { "ConditionType": "DataFieldBased", "DataFieldId": "VisitorType", "Operator": "Equal",
              "ExpectedValue": "Contractor", "AllowToSkipActivityWhenUnsatisfied": false } },
            { "NodeId": 4, "Condition": { "ConditionType": "Other", "OtherConditions": [ { "ConditionType": "DataFieldBased",
              "DataFieldId": "VisitorType", "Operator": "Equal", "ExpectedValue": "Contractor", "AllowToSkipActivityWhenUnsatisfied": false } ] } } ] },
          { "Id": 3, "State": "Immunization", "Screen": { "ScreenType": "VaccineCheck", "YesButtonLabelId": "yes_label" }, "Next": [ { "NodeId": 4 } ] },
          { "Id": 4, "State": "GenericText", "Screen": { "ScreenType": "GenericText", "IsEnabled": false }, "Next": [ { "NodeId": 5 } ] },
          { "Id": 5, "State": "VisitorInfo", "Screen": { "ScreenType": "BasicDetailsScan" }, "Next": [ { "NodeId": 6 } ] },
          { "Id": 6, "State": "ChangePicture", "Screen": { "ScreenType": "PictureTaking" }, "Next": [ { "NodeId": 7 } ] },
          { "Id": 7, "State": "HostSelection", "Screen": { "ScreenType": "SearchHost" }, "Next": [ { "NodeId": 8 } ] },
          { "Id": 8, "State": "LegalDocuments", "Screen": { "ScreenType": "LegalDocs" }, "Next": [ { "NodeId": 9 } ] },
          { "Id": 9, "State": "Success", "Screen": { "ScreenType": "VirtualInProgress" } } ] }
        """;

    private static ContentPageState Start(string visitorType, params string[] screensToSkip)
    {
        var state = new ContentPageState();
        // Screens to skip are given as ModelStates names, such as "HostSelection".
        state.Initialize(new InitializeAppDto
        {
            ScreenFlow = Flow,
            ScreensToSkip = screensToSkip,
            VisitorInfo = new VisitorInfoDto { GeneralInformation = new() { FieldsData = new() { ["VisitorType"] = visitorType } } }
        }, Consumer.Browser, new ApplicationFlowInfo());
        return state;
    }

    private static void Next(ContentPageState state, int times)
    {
        for (var i = 0; i < times; i++) state.ChangeState(TriggerType.Next);
    }

    [Fact]
    public void Next_BranchesOnTheVisitorType_AndPassesDisabledScreens()
    {
        var contractor = Start("Contractor");
        // Three Nexts go None, WelcomeMessage, VisitorTypeSelection, then take the Contractor edge
        // to Immunization. That screen object carries the YesButtonLabelId from the JSON.
        Next(contractor, 3);
        Assert.Equal(ModelStates.Immunization, contractor.CurrentState);
        Assert.Equal("yes_label", Assert.IsType<VaccinationCheckScreen>(contractor.CurrentParameters).YesButtonLabelId);
        // Node 4 is GenericText with IsEnabled false, so this one Next passes it and lands on
        // VisitorInfo.
        Next(contractor, 1);
        Assert.Equal(ModelStates.VisitorInfo, contractor.CurrentState);

        var visitor = Start("Visitor");
        // A Visitor fails the Contractor edge and takes the fallback to the disabled GenericText,
        // which the third Next passes to reach VisitorInfo. The BasicDetailsScan screen comes back
        // as a VisitorDetailsScreen.
        Next(visitor, 3);
        Assert.Equal(ModelStates.VisitorInfo, visitor.CurrentState);
        Assert.IsType<VisitorDetailsScreen>(visitor.CurrentParameters);
    }

    [Fact]
    public void SkippedScreens_ArePassedBothWays_AndLeaveTheStepCount()
    {
        var state = Start("Visitor", "HostSelection", "LegalDocuments");
        var steps = new List<int>();
        state.OnStepChanged += steps.Add;
        // Skipping HostSelection and LegalDocuments gives 9 steps, against the 10 expected with no
        // skips in Back_StepsDown_AndReset_RestoresTheStart.
        Assert.Equal(9, state.CountSteps);

        Next(state, 3);
        Assert.Equal(1, state.CurrentStep);
        // From VisitorInfo, one Next passes ChangePicture, HostSelection and LegalDocuments and
        // reaches Success. There the current step equals the count, 9, and so does the last value
        // raised by OnStepChanged.
        Next(state, 1);
        Assert.Equal((ModelStates.Success, 9), (state.CurrentState, state.CurrentStep));
        Assert.Equal(9, steps.Last());

        // Previous passes the same skipped screens in reverse.
        state.ChangeState(TriggerType.Previous);
        Assert.Equal(ModelStates.VisitorInfo, state.CurrentState);
    }

    [Fact]
    public void Back_StepsDown_AndReset_RestoresTheStart()
    {
        var state = Start("Visitor");
        Assert.Equal(10, state.CountSteps);
        // Four Nexts pass the disabled GenericText and ChangePicture and reach HostSelection at
        // step 1. Back then returns to VisitorInfo at step 0.
        Next(state, 4);
        Assert.Equal((ModelStates.HostSelection, 1), (state.CurrentState, state.CurrentStep));

        state.ChangeState(TriggerType.Back);
        Assert.Equal((ModelStates.VisitorInfo, 0), (state.CurrentState, state.CurrentStep));

        Next(state, 1);
        // Changing the visitor type and the skip list before Reset checks that Reset brings back
        // the type given at Initialize and the empty skip list.
        state.Visitor.SetVisitorType("Contractor");
        state.Visitor.AddScreensToSkip(new[] { ModelStates.VisitorInfo });
        state.ChangeState(TriggerType.Reset);
        Assert.Equal((ModelStates.WelcomeMessage, 0), (state.CurrentState, state.CurrentStep));
        Assert.Equal("Visitor", state.Visitor.GetVisitorType());
        Assert.Empty(state.Visitor.ScreensToSkip);
    }
}
