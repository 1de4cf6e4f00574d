/*
 * Drives LegalDocumentsStepViewModel over a three-screen flow whose middle node is the documents
 * screen. Screen initializes ContentPageState with the documents and a visitor, reaches that node
 * with two Next triggers, and implements the validator, dialog and modal interfaces itself. Each
 * test sets IsValid, Confirms and Signed to steer the view model, and Buttons keeps each set
 * pushed through OnSetupButtons. The tests cover which documents a flow, visitor type and language
 * select, how accept, sign and decline are recorded before the flow moves on, and how returning
 * restores saved answers and walks back through documents.
 */
using System.Globalization;
using Blazored.Modal;
using Blazored.Modal.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using zalsaRel.Core.AppFlow.Model;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.LegalDocuments;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.LegalDocuments.LegalDocumentSections.Questionnaire;
using zalsaRel.SignInApp.WebApi.Dto.Backend.VisitorInfo;
using zalsaRel.SignInApp.WebApi.Dto.Constants;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;
using zalsaRel.SignInApp.WebApp.Application.Notifications.Modal;
using zalsaRel.SignInApp.WebApp.Application.Validators;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections;
using Xunit;
using static zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation.LayoutButtonType;

namespace SignInApp.Tests.LegalDocuments;

public class LegalDocumentsStepTests
{
    private const string Flow = """
        { "Nodes": [
          { "Id": 1, "State": "WelcomeMessage", "Screen": { "ScreenType": "Greetings" }, "Next": [ { "NodeId": 2 } ] },
          { "Id": 2, "State": "LegalDocuments", "Screen": { "ScreenType": "LegalDocs" }, "Next": [ { "NodeId": 3 } ] },
          { "Id": 3, "State": "MeetingDetails", "Screen": { "ScreenType": "EnterVisitDetails" }, "Next": [] } ] }
        """;

    /// <summary>
    /// Gives each id its own Guid, so Uid(5) in SetDocumentsToSkip names the same document as
    /// Document(5).
    /// </summary>
    private static Guid Uid(int id) => new(id, 0, 0, new byte[8]);

    /// <summary>
    /// Every document gets one questionnaire section holding question 7, the id the saved answer in
    /// the last test matches. A language given as a comma list is split into ApplicableLanguages,
    /// and null leaves that list null.
    /// </summary>
    private static LegalDocumentDto Document(int id, LegalDocumentType type = LegalDocumentType.Pdf, bool mandatory = true,
        bool signable = false, LegalDocumentFlowType flow = LegalDocumentFlowType.SignIn, string visitorType = "Visitor", string language = null) => new()
    {
        Id = id, Uid = Uid(id), DocumentType = type, IsMandatory = mandatory, IsSignable = signable, FlowType = flow,
        ApplicableVisitorTypes = new[] { visitorType }, ApplicableLanguages = language?.Split(','),
        DocumentSections = new[] { new QuestionnaireSectionDto { Questions = new[] { new QuestionnaireQuestionDto { Id = 7 } } } }
    };

    // The state on the documents screen, the view model, and stand-ins for the form, the dialogs and the footer.
    private sealed class Screen : IEditContextValidator, IModalDialog, IModalService, IModalReference
    {
        public readonly ContentPageState State = new();
        public readonly LegalDocumentsStepViewModel ViewModel;
        public List<LayoutButtonType> Buttons;
        /// <summary>
        /// With these defaults, validation passes and confirmations succeed, and tests flip them to
        /// make a step fail.
        /// </summary>
        public bool IsValid = true, Confirms = true;
        /// <summary>
        /// Null means no signing dialog is expected, in which case Result throws.
        /// </summary>
        public ModalResult Signed;

        public Screen(FlowType flow, string visitorType, LegalDocumentDto[] documents, AcceptedDocumentsDto accepted = null)
        {
            var visitor = new VisitorInfoDto { GeneralInformation = new() { FieldsData = new() { ["VisitorType"] = visitorType } }, AcceptedDocuments = accepted };
            State.Initialize(new InitializeAppDto { ScreenFlow = Flow, LegalDocuments = new() { Documents = documents }, VisitorInfo = visitor },
                Consumer.Browser, new ApplicationFlowInfo { FlowType = flow });
            // After these two Next triggers the state is LegalDocuments, which the asserts below
            // rely on.
            State.ChangeState(TriggerType.Next);
            State.ChangeState(TriggerType.Next);

            var navigation = new ContentPageNavigation();
            navigation.OnSetupButtons += buttons => Buttons = buttons.ToList();
            // The Screen is passed twice, once for each of the two interfaces the view model takes
            // besides navigation and state.
            ViewModel = new LegalDocumentsStepViewModel(navigation, State, this, this);
        }

        /// <summary>
        /// The id of the document currently displayed.
        /// </summary>
        public int Shown => ViewModel.ActiveDocumentModel.Document.Id;

        public bool Validate() => IsValid;
        public IEnumerable<string> GetValidationMessages(FieldIdentifier field) => Enumerable.Empty<string>();
        public Task<bool> ShowConfirmationDialogAsync(string text = null) => Task.FromResult(Confirms);
        public Task ShowWarningDialogAsync(string text = null) => throw new NotSupportedException();
        public Task ShowInformationDialog(string title, string text) => throw new NotSupportedException();

        /// <summary>
        /// Every Show returns this Screen, so the dialog's result is whatever Signed holds.
        /// </summary>
        public IModalReference Show<T>(string title, ModalParameters parameters, ModalOptions options) where T : IComponent => this;

        public Task<ModalResult> Result => Task.FromResult(Signed ?? throw new InvalidOperationException("no dialog expected"));
    }

    /// <summary>
    /// Each document after 1 differs from it in one filter: 2 by visitor type, 3 by
    /// pre-registration flow, 4 and 6 by language, and 5 only by being skipped.
    /// </summary>
    private static readonly LegalDocumentDto[] Catalogue =
    {
        Document(1), Document(2, visitorType: "Contractor"), Document(3, flow: LegalDocumentFlowType.PreRegistration),
        Document(4, language: "fr-CA"), Document(5), Document(6, language: "en")
    };

    // Document 5 was accepted in an earlier visit; the screen shows in English.
    [Theory]
    [InlineData(FlowType.RegularSignInFlow, "Visitor", new[] { 1, 6 }, ModelStates.LegalDocuments)]
    [InlineData(FlowType.EmployeeSignIn, "contractor", new[] { 2 }, ModelStates.LegalDocuments)]
    [InlineData(FlowType.SignUpSms, "Visitor", new[] { 3 }, ModelStates.LegalDocuments)]
    [InlineData(FlowType.SignUpQr, "Contractor", new int[0], ModelStates.MeetingDetails)]
    public void Load_ShowsTheDocumentsOfTheFlowVisitorTypeAndLanguage_NotAcceptedBefore_OrPassesTheScreen(
        FlowType flow, string visitorType, int[] expected, ModelStates expectedState)
    {
        // English UI culture lets document 6 ("en") match and rules out document 4 ("fr-CA").
        CultureInfo.CurrentUICulture = new CultureInfo("en");
        var screen = new Screen(flow, visitorType, Catalogue);
        screen.State.Visitor.SetDocumentsToSkip(new List<Guid> { Uid(5) });

        screen.ViewModel.Load(screen);

        // Per the rows, visitor types match regardless of case, and lowercase contractor picks
        // document 2. SignUpSms and SignUpQr take only pre-registration documents, and when none
        // apply, as for a Contractor signing up by QR, Load passes straight on to MeetingDetails.
        Assert.Equal(expected, screen.ViewModel.LegalDocuments.Documents.Select(x => x.Id));
        Assert.Equal(expectedState, screen.State.CurrentState);
    }

    [Fact]
    public async Task Decisions_AreRecordedOnlyWhenValidSignedOrConfirmed_ThenTheFlowGoesOn()
    {
        var screen = new Screen(FlowType.RegularSignInFlow, "Visitor", new[]
        {
            Document(1, LegalDocumentType.Sectional, signable: true), Document(2, mandatory: false, signable: true),
            Document(3, LegalDocumentType.FileUpload, mandatory: false)
        });
        // Only document 1 is in the visitor's list to sign, so only it asks for a signature.
        screen.State.Visitor.SetDocumentsToSign(new List<Guid> { Uid(1) });
        var visitor = screen.State.Visitor;
        screen.ViewModel.Load(screen);
        // Document 1 needs signing, so the footer offers AcceptAndSign and Previous.
        Assert.Equal(new[] { AcceptAndSign, Previous }, screen.Buttons);

        screen.IsValid = false;
        // With the form invalid, nothing is recorded and no dialog opens; if one did, Result would
        // throw because Signed is still null.
        await screen.ViewModel.OnAcceptAndSign();
        (screen.IsValid, screen.Signed) = (true, ModalResult.Cancel());
        // A cancelled signing dialog also records nothing and keeps document 1 on screen.
        await screen.ViewModel.OnAcceptAndSign();
        Assert.Equal(1, screen.Shown);
        Assert.Empty(visitor.DocumentsInformation);

        screen.Signed = ModalResult.Ok(new byte[] { 4, 2 });
        // An Ok result carries the signature bytes, which are stored on the visitor, and the view
        // moves on to document 2.
        await screen.ViewModel.OnAcceptAndSign();
        Assert.Equal(new byte[] { 4, 2 }, visitor.Signature);
        // Document 2 may be signed by its settings, but is not among the visitor's documents to sign.
        Assert.Equal(2, screen.Shown);
        // Document 2 is optional, so Decline appears with Next and Previous.
        Assert.Equal(new[] { Decline, Next, Previous }, screen.Buttons);

        screen.Confirms = false;
        // Declining needs confirmation, and a refused dialog keeps document 2 shown.
        await screen.ViewModel.OnDecline();
        Assert.Equal(2, screen.Shown);
        screen.Confirms = true;
        await screen.ViewModel.OnDecline();
        screen.IsValid = false;
        // OnAccept with an invalid form stays on the file-upload document 3.
        screen.ViewModel.OnAccept();
        Assert.Equal(ModelStates.LegalDocuments, screen.State.CurrentState);
        screen.IsValid = true;
        screen.ViewModel.OnAccept();

        Assert.Equal(ModelStates.MeetingDetails, screen.State.CurrentState);
        // Statuses follow document order: signed, declined, accepted.
        Assert.Equal(new[] { DocumentStatus.AcceptedAndSigned, DocumentStatus.Declined, DocumentStatus.Accepted },
            visitor.DocumentsInformation.Select(x => x.Status));
        // AcceptedDocuments also holds the declined document, three entries in all, and only the
        // first is signed.
        Assert.Equal(new[] { true, false, false }, visitor.AcceptedDocuments.Select(x => x.IsSigned));
    }

    [Fact]
    public void ComingBack_ShowsTheLastDocumentWithItsRecordedAnswers_AndPreviousLeadsBackThroughTheDocuments()
    {
        // An answer to question 7, the id every document's questionnaire uses, saved as the string
        // "True".
        var answer = new AcceptedDataDto { Id = 7, Items = new[] { new DataItemDto { Value = "True" } } };
        // A file entry with no Id, whose label becomes the file name and whose value becomes the
        // URL.
        var file = new AcceptedDataDto { Items = new[] { new DataItemDto { Label = "passport", Value = "files/passport" } } };
        var accepted = new AcceptedDocumentsDto { Documents = new[]
        {
            new AcceptedDocumentDto { Uid = Uid(1), Data = new[] { file } }, new AcceptedDocumentDto { Uid = Uid(2), Data = new[] { answer } }
        } };
        var screen = new Screen(FlowType.RegularSignInFlow, "Visitor", new[] { Document(1, LegalDocumentType.FileUpload), Document(2, LegalDocumentType.Sectional) }, accepted);
        // Next then Previous returns to the documents screen from the following screen, so Load is
        // expected to open at the last document.
        screen.State.ChangeState(TriggerType.Next);
        screen.State.ChangeState(TriggerType.Previous);

        screen.ViewModel.Load(screen);

        var sectional = Assert.IsType<SectionalLegalDocumentModel>(screen.ViewModel.ActiveDocumentModel.Document);
        // The saved "True" is expected to come back as a checked question.
        Assert.True(((QuestionnaireSectionModel)sectional.DocumentSections.Single()).Questions.Single().IsChecked);
        screen.ViewModel.OnPrevious();
        Assert.Equal((1, ModelStates.LegalDocuments), (screen.Shown, screen.State.CurrentState));
        // The saved file's name has no extension, so it comes back with no type.
        var saved = Assert.Single(((FileUploadLegalDocumentModel)screen.ViewModel.ActiveDocumentModel.Document).UploadedFiles);
        Assert.Equal(("passport", "", "files/passport"), (saved.Name, saved.Type, saved.Url));
        // Previous from the first document leaves the screen for WelcomeMessage.
        screen.ViewModel.OnPrevious();
        Assert.Equal(ModelStates.WelcomeMessage, screen.State.CurrentState);
    }
}
