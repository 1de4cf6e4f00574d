/*
 * Holds the visitor search screen's state and actions. It prefills the email from the current
 * visitor and validates it on submit. It then asks the backend for a returning visitor with that
 * address and applies the answer to shared page state before moving to the next screen. Skipping,
 * an empty result and a failed search all add the photo lookup screen to the skip list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FluentValidation.Results;
using zalsaRel.Core.AppFlow.Model;
using zalsaRel.SignInApp.WebApp.Application.Clients.Backend;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;
using zalsaRel.SignInApp.WebApp.Application.Notifications.Modal;
using zalsaRel.SignInApp.WebApp.Application.Validators;
using zalsaRel.SignInApp.WebApi.Dto.Backend.ReturningVisitorDetails;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.VisitorSearch;

public sealed class VisitorSearchStepViewModel
{
    private readonly IContentPageNavigation _navigation;
    private readonly IContentPageState _state;
    private readonly IBackendClient _client;
    private readonly IModalDialog _modal;
    private readonly IStringLocalizer _localizer;

    public bool IsLoading { get; private set; }
    public bool IsSubmit { get; private set; }
    /// <summary>
    /// This is always true before the first submit. After that it validates the lowercased Email on
    /// every read, so typing a correct address clears the error without submitting again.
    /// </summary>
    public bool IsEmailValid => !IsSubmit || ValidateEmail(Email).IsValid;
    public string InputCssClass => IsEmailValid ? "input-search-control" : "border-invalid input-search-control";
    public string Email { get; set; }
    public string TitleLabelId { get; set; } = "visitor_search_header";

    public VisitorSearchStepViewModel(
        IContentPageNavigation navigation,
        IContentPageState state,
        IBackendClient client,
        IModalDialog modal,
        IStringLocalizer localizer
    )
    {
        if (navigation is null || state is null || client is null)
            throw new ArgumentException("Missing injected services");

        _navigation = navigation;
        _state = state;
        _client = client;
        _modal = modal;
        _localizer = localizer;
    }

    public void Load()
    {
        // Does nothing unless the current screen parameters are a VisitorSearchScreen, in which
        // case Email stays unset and the layout buttons are left as they were.
        if (_state.CurrentParameters as VisitorSearchScreen is null)
        {
            return;
        }

        // The address is read before RestoreVisitorInfoState runs and assigned afterwards, so the
        // input shows the value the visitor had when this screen was entered.
        var email = _state.Visitor.EmailAddress;
        _state.RestoreVisitorInfoState();
        _state.AddDefaultStateIfNotExist(ModelStates.WelcomeMessage);
        _state.GoToStep(1);
        this.Email = email;

        SetupLayoutButtons();
    }

    public async Task OnProceed()
    {
        try
        {
            // Setting IsSubmit first turns validation on, so an invalid address returns here with
            // the message showing and no request sent.
            IsSubmit = true;
            if (!IsEmailValid)
            {
                return;
            }

            // Because the handler awaits the search, the component renders after this point and
            // shows the spinner while the search runs.
            IsLoading = true;
            // Backend request
            var result = await _client.SearchVisitor(_state.SiteConfiguration.CustomerId, _state.SiteConfiguration.InternalSiteId, Email);
            // With no match, the photo lookup is skipped and the typed email is stored as custom
            // data for later screens.
            if (result is null)
            {
                _state.Visitor.AddScreensToSkip(new[] { ModelStates.LookupPhoto });
                _state.Visitor.AddOrReplaceCustomData("EmailAddress", Email);
            }

            _state.ApplyReturningVisitorDetails(result);
        }
        catch (Exception)
        {
            // Any exception from the search is handled like an empty result, so the visitor can
            // still go on.
            _state.Visitor.AddScreensToSkip(new[] { ModelStates.LookupPhoto });
            _state.Visitor.AddOrReplaceCustomData("EmailAddress", Email);
        }
        IsLoading = false;
        // Reached in every case except an invalid email, so the flow advances even when the search
        // failed.
        OnNext();
    }

    public void OnSkip()
    {
        _state.Visitor.AddScreensToSkip(new[] { ModelStates.LookupPhoto });
        OnNext();
    }

    public void OnNext()
    {
        _state.ChangeState(TriggerType.Next);
        _navigation.ChangeScreen(_state.CurrentState);
    }

    public async Task ShowTooltip(MouseEventArgs args)
    {
        await _modal.ShowInformationDialog(
            _localizer["visitor_search_tooltip_button_text"],
            _localizer["visitor_search_tooltip_text"]);
    }

    internal static ValidationResult ValidateEmail(string email)
    {
        return new EmailValidator(true).Validate(new ValidationValue<string>(email?.ToLower()));
    }

    #region Layout Events
    private void SetupLayoutButtons()
    {
        _navigation.ChangeButtons(new List<LayoutButtonType>());

    }
    #endregion
}
