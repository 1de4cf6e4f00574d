/*
 * Checks how ContentPageState takes in, and later drops, the details of a returning visitor found
 * during sign-in. Start initializes a five-node flow from link data with a visitor type and
 * screens to skip, then moves to the ReturningVisitorDetails screen. Rita supplies a found visitor
 * with her own fields, host, photo, accepted document, skipped screen and document to sign. The
 * tests follow ApplyReturningVisitorDetails, RestoreVisitorInfoState and
 * IsReturningVisitorInfoChanged through the merged visitor data, the skip list, the step count and
 * the next state.
 */
using zalsaRel.Core.AppFlow.Model;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization;
using zalsaRel.SignInApp.WebApi.Dto.Backend.ReturningVisitorDetails;
using zalsaRel.SignInApp.WebApi.Dto.Backend.VisitorInfo;
using zalsaRel.SignInApp.WebApi.Dto.Constants;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;
using Xunit;

namespace SignInApp.Tests.Application;

public class ReturningVisitorStateTests
{
    private const string Flow = """
        { "Nodes": [
          { "Id": 1, "State": "WelcomeMessage", "Screen": { "ScreenType": "Greetings" }, "Next": [ { "NodeId": 2 } ] },
          { "Id": 2, "State": "ReturningVisitorDetails", "Screen": { "ScreenType": "PreVisitReturningVisitor" }, "Next": [ { "NodeId": 3 } ] },
          { "Id": 3, "State": "VisitorInfo", "Screen": { "ScreenType": "BasicDetailsScan" }, "Next": [ { "NodeId": 4 } ] },
          { "Id": 4, "State": "HostSelection", "Screen": { "ScreenType": "SearchHost" }, "Next": [ { "NodeId": 5 } ] },
          { "Id": 5, "State": "Success", "Screen": { "ScreenType": "VirtualInProgress" } } ] }
        """;

    /// <summary>
    /// A new Guid for each test run. It serves as both the accepted document and the document to
    /// sign, so both lists can be compared against it.
    /// </summary>
    private static readonly Guid DocumentId = Guid.NewGuid();

    // The link brings a visitor type and skips the host; the search screen is the current one.
    private static ContentPageState Start(string skip = "HostSelection")
    {
        var state = new ContentPageState();
        // The skip text is split on commas, so "HostSelection,PhotoTaking" skips both screens.
        state.Initialize(new InitializeAppDto
        {
            ScreenFlow = Flow,
            ScreensToSkip = skip.Split(','),
            VisitorInfo = new VisitorInfoDto { GeneralInformation = new() { FieldsData = new() { ["VisitorType"] = "Visitor" } } }
        }, Consumer.Browser, new ApplicationFlowInfo());
        // Two Nexts go from None through WelcomeMessage to ReturningVisitorDetails.
        state.ChangeState(TriggerType.Next);
        state.ChangeState(TriggerType.Next);
        return state;
    }

    private static ReturningVisitorDetailsDto Rita() => new()
    {
        VisitorInfo = new VisitorInfoDto
        {
            VisitInformation = new() { HostId = 1, HostFullName = "Alice Martin" },
            GeneralInformation = new() { FieldsData = new() { ["VisitorName"] = "Rita Returning", ["VisitorType"] = "Contractor" }, PhotoBitmap = new byte[] { 1 } },
            AcceptedDocuments = new() { Documents = new[] { new AcceptedDocumentDto { Uid = DocumentId } } }
        },
        ScreensToSkip = new[] { ModelStates.VisitorInfo },
        DocIdsToSign = new[] { DocumentId }
    };

    [Fact]
    public void Apply_MergesTheFoundVisitor_AndNextPassesHerScreens()
    {
        var state = Start();
        state.ApplyReturningVisitorDetails(Rita());

        // Her name, type and host replace the link's values, and her accepted document is taken
        // over.
        Assert.Equal(("Rita Returning", "Contractor", 1), (state.Visitor.FieldsData["VisitorName"], state.Visitor.GetVisitorType(), state.Visitor.HostId));
        Assert.Equal(DocumentId, Assert.Single(state.Visitor.AcceptedDocuments).Uid);
        // Her VisitorInfo is expected after the link's HostSelection in the skip list.
        Assert.Equal(new[] { ModelStates.HostSelection, ModelStates.VisitorInfo }, state.Visitor.ScreensToSkip);
        Assert.Equal(new[] { DocumentId }, state.Visitor.DocumentIdsToSign);
        // Her extra skipped screen takes the count from 10, as seen after Restore below, to 9.
        Assert.Equal(9, state.CountSteps);

        state.ChangeState(TriggerType.Next);
        // One Next passes both VisitorInfo and HostSelection and reaches Success.
        Assert.Equal(ModelStates.Success, state.CurrentState);
    }

    [Fact]
    public void Apply_CountsTheStepsWithoutTheLinksSkippedScreens_NorHers()
    {
        var state = Start("HostSelection,PhotoTaking");
        state.ApplyReturningVisitorDetails(Rita());

        // One more screen skipped by the link, PhotoTaking, takes one more off: 8 instead of 9.
        Assert.Equal(8, state.CountSteps);
    }

    [Fact]
    public void Apply_WithNoVisitorFound_KeepsWhatTheVisitorTyped()
    {
        var state = Start();
        state.Visitor.AddOrReplaceCustomData("EmailAddress", "new@example.com");
        // With null, the email typed as custom data stays, no documents to sign are set and the
        // skip list keeps only the link's entry.
        state.ApplyReturningVisitorDetails(null);

        Assert.Equal("new@example.com", state.Visitor.EmailAddress);
        Assert.Null(state.Visitor.DocumentIdsToSign);
        Assert.Equal(new[] { ModelStates.HostSelection }, state.Visitor.ScreensToSkip);
    }

    [Fact]
    public void Restore_DropsTheFoundVisitor_AndReappliesTheLinksData()
    {
        var state = Start();
        state.ApplyReturningVisitorDetails(Rita());
        // Restore goes back to the data from Initialize: only the link's visitor type remains in
        // the fields; host, photo and documents are cleared; and the count returns to 10.
        state.RestoreVisitorInfoState();

        Assert.Equal(new Dictionary<string, string> { ["VisitorType"] = "Visitor" }, state.Visitor.FieldsData);
        Assert.Equal((0, null, null), (state.Visitor.HostId, state.Visitor.HostFullName, state.Visitor.PhotoBitmap));
        Assert.Empty(state.Visitor.AcceptedDocuments);
        Assert.Equal(new[] { ModelStates.HostSelection }, state.Visitor.ScreensToSkip);
        Assert.Equal(10, state.CountSteps);

        // With her VisitorInfo skip gone, Next stops at VisitorInfo again.
        state.ChangeState(TriggerType.Next);
        Assert.Equal(ModelStates.VisitorInfo, state.CurrentState);
    }

    [Fact]
    public void ReturningVisitorInfo_CountsAsChanged_UnlessItIsAsApplied()
    {
        var state = Start();
        // Before any apply, the info is expected to count as changed.
        Assert.True(state.IsReturningVisitorInfoChanged());

        state.ApplyReturningVisitorDetails(Rita());
        Assert.False(state.IsReturningVisitorInfoChanged());

        // Any field edit after an apply counts as a change, and applying again makes the info
        // count as unchanged.
        state.Visitor.AddOrReplaceCustomData("CompanyName", "Acme");
        Assert.True(state.IsReturningVisitorInfoChanged());

        state.ApplyReturningVisitorDetails(Rita());
        Assert.False(state.IsReturningVisitorInfoChanged());
        // Restoring after an apply makes the info count as changed again.
        state.RestoreVisitorInfoState();
        Assert.True(state.IsReturningVisitorInfoChanged());
    }
}
