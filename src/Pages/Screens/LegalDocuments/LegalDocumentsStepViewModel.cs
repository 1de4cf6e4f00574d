/*
 * Filters the state's legal documents to those matching the current flow, visitor type, UI
 * language and skip list, then steps through them by index. Show sets the index, refills a
 * recorded answer into the document, puts it in the form model and picks the footer buttons.
 * Decide records the visitor's status and either shows the next document or leaves through the
 * state machine. Load must run first, with the validator bound to the form; the component then
 * routes the layout's buttons to the On* handlers.
 */
using System.Globalization;
using Blazored.Modal;
using Blazored.Modal.Services;
using zalsaRel.Core.AppFlow.Model;
using zalsaRel.SignInApp.WebApi.Dto.Constants;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;
using zalsaRel.SignInApp.WebApp.Application.Notifications.Modal;
using zalsaRel.SignInApp.WebApp.Application.Validators;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Components.SignatureDialog;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Logic;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models;
using static zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Logic.LegalDocumentApplicableFilters;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments;

/// <summary>
/// Backs the legal documents screen: shows the applicable documents one at a time, restores the
/// answers recorded earlier and records the visitor's decision on each.
/// </summary>
public class LegalDocumentsStepViewModel
{
    private readonly IContentPageNavigation _navigation;
    private readonly IContentPageState _state;
    private readonly IModalDialog _modalDialog;
    private readonly IModalService _modalService;

    /// <summary>
    /// Placeholder until Load supplies the validator for the screen's form.
    /// </summary>
    private IEditContextValidator _validator = new EditContextValidator(null);
    /// <summary>
    /// Position of the shown document in LegalDocuments.Documents; only Show sets it, so it is
    /// always a valid index once a document is shown.
    /// </summary>
    private int _index;

    public LegalDocumentsCollectionModel LegalDocuments { get; } = new();

    /// <summary>
    /// The form's model; its Document is the one shown.
    /// </summary>
    public ActiveDocumentModel ActiveDocumentModel { get; } = new();

    public LegalDocumentsStepViewModel(IContentPageNavigation navigation, IContentPageState state, IModalDialog modalDialog,
        IModalService modalService)
    {
        _navigation = navigation;
        _state = state;
        _modalDialog = modalDialog;
        _modalService = modalService;
    }

    public void Load(IEditContextValidator validator)
    {
        _validator = validator;

        var visitor = _state.Visitor;
        // Documents are written for sign-in or for pre-registration, the two flows FinalStep completes apart.
        var flowType = _state.ApplicationFlowInfo.FlowType is FlowType.SignUpQr or FlowType.SignUpSms
            ? LegalDocumentFlowType.PreRegistration
            : LegalDocumentFlowType.SignIn;

        // A document is kept only when all four filters pass; the flow is matched by the enum's
        // name.
        LegalDocuments.Documents = _state.LegalDocuments
            .Where(x => IsApplicableFlowType(x, flowType.ToString())
                        && IsApplicableVisitorType(x, visitor.GetVisitorType())
                        && IsApplicableLanguage(x, CultureInfo.CurrentUICulture.Name)
                        && IsApplicableIdentifier(x, visitor.DocumentIdsToSkip))
            .ToList();

        // Coming back from the next screen shows the last document; with none the screen is passed
        // in the direction of travel.
        var isBack = _state.PreviousTriggerType == TriggerType.Previous;
        // With no applicable document the screen is never shown and no buttons are set.
        if (LegalDocuments.Documents.Count == 0)
        {
            ChangeState(isBack ? TriggerType.Previous : TriggerType.Next);
            return;
        }

        // With three documents, arriving by Previous shows index 2 and arriving by Next shows
        // index 0.
        Show(isBack ? LegalDocuments.Documents.Count - 1 : 0);
    }

    public void OnAccept()
    {
        // An invalid form keeps the same document shown, with its errors.
        if (_validator.Validate())
        {
            Decide(DocumentStatus.Accepted);
        }
    }

    public async Task OnAcceptAndSign()
    {
        // The signature dialog opens only after the form validates; a cancelled dialog records
        // nothing.
        if (_validator.Validate() && await SignAsync())
        {
            Decide(DocumentStatus.AcceptedAndSigned);
        }
    }

    public async Task OnDecline()
    {
        // Declining skips form validation but needs the confirmation dialog.
        if (await _modalDialog.ShowConfirmationDialogAsync())
        {
            Decide(DocumentStatus.Declined);
        }
    }

    public void OnPrevious()
    {
        // On the first document Previous leaves the screen instead.
        if (_index > 0)
        {
            Show(_index - 1);
        }
        else
        {
            ChangeState(TriggerType.Previous);
        }
    }

    private void Decide(DocumentStatus status)
    {
        // Records the shown document with its status on the visitor before moving, so Show can
        // restore it later.
        _state.Visitor.AddOrReplaceLegalDocument(ActiveDocumentModel.Document, status);

        // With three documents, index 1 shows index 2; index 2 gives 3 < 3, false, so the flow
        // moves on.
        if (_index + 1 < LegalDocuments.Documents.Count)
        {
            Show(_index + 1);
        }
        else
        {
            ChangeState(TriggerType.Next);
        }
    }

    private void Show(int index)
    {
        _index = index;
        var document = LegalDocuments.Documents[index];

        // A decision recorded earlier is found by Uid; only sectional and file-upload documents
        // are refilled from it.
        var recorded = _state.Visitor.AcceptedDocuments.FirstOrDefault(x => x.Uid == document.Uid);
        switch (document)
        {
            case SectionalLegalDocumentModel sectional when recorded != null:
                LegalDocumentMapper.PopulateDocumentSections(sectional.DocumentSections, recorded);
                break;
            case FileUploadLegalDocumentModel fileUpload when recorded != null:
                LegalDocumentMapper.PopulateFileUpload(fileUpload, recorded);
                break;
        }

        // Set after the refill so the form shows the restored values.
        ActiveDocumentModel.Document = document;

        // The sign button needs both the document's own flag and a match in the visitor's
        // DocumentIdsToSign.
        var isSignable = document.IsSignable && IsApplicableToSign(document, _state.Visitor.DocumentIdsToSign);
        _navigation.ChangeButtons(FooterButtonsSelector.GetLegalDocumentButtons(document.IsMandatory, isSignable));
    }

    /// <summary>
    /// The dialog starts from the visitor's signature, if any, and gives the new one as PNG bytes.
    /// </summary>
    private async Task<bool> SignAsync()
    {
        var parameters = new ModalParameters();
        parameters.Add(nameof(SignatureModal.Signature), _state.Visitor.Signature);
        var options = new ModalOptions { HideHeader = true, HideCloseButton = true };

        var result = await _modalService.Show<SignatureModal>(string.Empty, parameters, options).Result;
        // Anything other than a non-cancelled byte array result counts as not signed.
        if (result.Cancelled || result.Data is not byte[] signature)
        {
            return false;
        }

        // Stored on the visitor, so the next signing starts from it.
        _state.Visitor.Signature = signature;
        return true;
    }

    private void ChangeState(TriggerType trigger)
    {
        // The transition must happen first: ChangeScreen reads the state it produces.
        _state.ChangeState(trigger);

        _navigation.ChangeScreen(_state.CurrentState);
    }
}
