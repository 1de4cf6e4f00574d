/*
 * Backs the visitor type screen. It loads the enabled visitor types from the site configuration.
 * When one is chosen, it records the type on the visitor, keeps only the accepted legal documents
 * that still apply, fills default values and rebuilds the skip list. It then recounts the steps
 * and advances. All changes go into the shared IContentPageState, and IContentPageNavigation
 * changes screens and shows errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using zalsaRel.Core.AppFlow.Model;
using zalsaRel.SignInApp.WebApp.Application;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models;
using zalsaRel.SignInApp.WebApp.Pages.Screens.VisitorTypeSelection.Models;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.SiteConfiguration.Personalization;
using zalsaRel.SignInApp.WebApi.Dto.Helpers;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.VisitorTypeSelection;
public class VisitorTypeSelectionStepViewModel
{
    private readonly IContentPageNavigation _navigation;
    private readonly IContentPageState _state;

    public IList<VisitorTypeModel> VisitorTypes { get; set; } = new List<VisitorTypeModel>();

    public VisitorTypeSelectionStepViewModel(
        IContentPageNavigation navigation,
        IContentPageState state)
    {
        if (navigation is null || state is null)
            throw new ArgumentException("Missing injected services");

        _navigation = navigation;
        _state = state;
    }

    public void Load()
    {
        // Any exception is written to the debug console and not rethrown. VisitorTypes then keeps
        // its prior value, which is empty on a new instance, and the layout buttons are not
        // changed.
        try
        {
            LoadData(_state.SiteConfiguration.Personalization.VisitorTypes);
            SetupLayoutButtons();
        }
        catch (Exception e)
        {
            DebugConsole.WriteError(e);
        }
    }

    public void OnSelectVisitorType(string visitorTypeId)
    {
        // Documents and the skip list are settled before CalculateCountSteps reads ScreensToSkip,
        // so the step count reflects the newly chosen type.
        CheckLegalDocumentsForVisitorType(visitorTypeId);

        _state.Visitor.SetVisitorType(visitorTypeId);
        SetDefaultVisitorInfo(visitorTypeId);

        _state.CalculateCountSteps(_state.Visitor.ScreensToSkip);
        OnNext();
    }

    private void CheckLegalDocumentsForVisitorType(string selectedVisitorType)
    {
        if (_state.Visitor.AcceptedDocuments?.Any() == true)
        {
            // A document with no ApplicableVisitorTypes applies to every type. For example, with
            // accepted A (null) and B (Contractor) and Guest selected, only A is kept.
            var applicableDocumentIds = _state.LegalDocuments
                .Where(d => d.ApplicableVisitorTypes == null || d.ApplicableVisitorTypes.Contains(selectedVisitorType))
                .Select(d => d.Uid);

            _state.Visitor.FilterAcceptedDocumentsByIds(applicableDocumentIds);
        }

        // The documents to sign are cleared and DocumentsVerification is taken off the skip list,
        // whatever documents had been accepted.
        _state.Visitor.SetDocumentsToSign(null);
        _state.Visitor.RemoveScreensToSkip(new[] { ModelStates.DocumentsVerification });
    }

    public string GetVisitorTypeLabel(string visitorTypeId)
    {
        // Only spaces are replaced before lowercasing, and visitorTypeId must not be null.
        var formattedId = visitorTypeId.Replace(" ", "_").ToLowerInvariant();
        return $"select_visitor_item_{formattedId}";
    }
    public void OnPrevious()
    {
        _state.ChangeState(TriggerType.Back);
        _navigation.ChangeScreen(_state.CurrentState);
    }

    public void OnNext()
    {
        _state.ChangeState(TriggerType.Next);
        _navigation.ChangeScreen(_state.CurrentState);
    }

    internal void LoadData(
        IEnumerable<VisitorTypeDto> visitorTypes)
    {

        // Missing or empty configuration shows a screen error and leaves VisitorTypes unchanged.
        // If every entry is disabled, the list becomes empty without that error.
        if (visitorTypes is null || !visitorTypes.Any())
        {
            _navigation.ScreenError("displaymessages_UnknownError");
            return;
        }


        VisitorTypes = visitorTypes
            .Where(x => x.IsEnabled)
            .Select(ToModel)
            .ToList();
    }

    internal static VisitorTypeModel ToModel(VisitorTypeDto dto)
    {
        return new VisitorTypeModel
        {
            Id = dto.Id,
            LabelId = dto.LabelId,
        };
    }

    private void SetupLayoutButtons()
    {
        _navigation.ChangeButtons(new List<LayoutButtonType>());
    }

    private void SetDefaultVisitorInfo(string visitorTypeId)
    {
        // Looks up the selected type again in the configuration. Its own ScreensToSkip, mapped to
        // model states, start the new skip list.
        var visitorType = _state.SiteConfiguration.Personalization.VisitorTypes
            .FirstOrDefault(x => x.Id == visitorTypeId);

        var screensToSkip = (visitorType.ScreensToSkip?
            .Select(SkipScreensHelper.ToModelState)
            .ToList()
            ?? new List<ModelStates>());

        if (!string.IsNullOrEmpty(visitorType.DefaultVisitorName))
        {
            _state.Visitor.AddOrReplaceCustomData("VisitorName", visitorType.DefaultVisitorName);
        }

        if (!string.IsNullOrEmpty(visitorType.DefaultCompanyName))
        {
            _state.Visitor.AddOrReplaceCustomData("CompanyName", visitorType.DefaultCompanyName);
        }

        // A configured default host fills the host fields and skips VisitorSearching. Otherwise
        // VisitorSearching is skipped only when a host id and name are already set, for example by
        // a returning visitor search.
        if (visitorType.DefaultHostId.HasValue)
        {
            _state.Visitor.HostFullName = visitorType.DefaultHostFullName;
            _state.Visitor.HostId = (int)visitorType.DefaultHostId.Value;
            screensToSkip.Add(ModelStates.VisitorSearching);
        }
        else
        {
            // Check if there is a host from returning visitor search
            if (_state.Visitor.HostId != 0 && !string.IsNullOrEmpty(_state.Visitor.HostFullName))
                screensToSkip.Add(ModelStates.VisitorSearching);
        }

        if (_state.InitialScreensToSkip.Any())
        {
            screensToSkip.AddRange(_state.InitialScreensToSkip);
        }

        // The visitor's current entries are passed to RemoveScreensToSkip before the new list is
        // added, so the list built here takes their place instead of being merged with them.
        _state.Visitor.RemoveScreensToSkip(_state.Visitor.ScreensToSkip);
        _state.Visitor.AddScreensToSkip(screensToSkip);
    }
}
