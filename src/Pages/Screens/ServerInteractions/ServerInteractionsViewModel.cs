/*
 * Drives a screen with no inputs that runs server-side steps of the sign-in flow and then moves
 * on. Load shows the loading state, clears the layout buttons and reads the current screen
 * parameters from the shared page state. For a visitor-validation action, it sends the visitor to
 * the backend and copies the verdict, skipped documents, message, visitor type and host onto the
 * visitor. It then advances the flow: if the next state is this same step, Load runs again,
 * otherwise navigation switches screens. Missing parameters or any exception end in the
 * unknown-error screen, and the finally block turns loading off on every path.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using zalsaRel.Core.AppFlow.Model;
using zalsaRel.SignInApp.WebApp.Application;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;
using zalsaRel.SignInApp.WebApp.Application.Clients.Backend;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.ServerInteractions;

public class ServerInteractionsViewModel
{
    private readonly IContentPageState _state;
    private readonly IContentPageNavigation _navigation;
    private readonly IBackendClient _client;

    public ServerInteractionsViewModel(IContentPageState state, IContentPageNavigation navigation, IBackendClient client)
    {
        _state = state;
        _navigation = navigation;
        _client = client;
    }

    public async Task Load()
    {
        try
        {
            _navigation.SetLoading(true);

            SetupLayoutButtons();
            var parameters = _state.CurrentParameters as ServerInteractionsScreen;
            if (parameters is null)
            {
                DebugConsole.WriteLine("Missing parameters for Server Interactions step");
                _navigation.ScreenError("displaymessages_UnknownError");
                return;
            }
            
            // Earlier results are cleared first, so a visitor who passes now keeps no failure flag
            // or message from a previous pass through this step.
            _state.Visitor.RemoveCustomData("VisitorValidationFailed");
            _state.Visitor.RemoveCustomData("VisitorCustomDataValidationMessageId");

            if (parameters.Action == ServerAction.ValidateVisitor)
            {
                var visitorInfo = VisitorInfo.ToVisitorInfoDto(_state.SiteConfiguration.CustomerId,
                    _state.SiteConfiguration.SiteId,
                    _state.SiteConfiguration.InternalSiteId,
                    _state.Visitor,
                    _state.HardwareId);
                
                var response = await _client.ValidateVisitorAsync(visitorInfo, _state.ApplicationFlowInfo);

                if (!response.IsValid)
                {
                    _state.Visitor.AddOrReplaceCustomData("VisitorValidationFailed", "Yes");
                }

                _state.Visitor.SetDocumentsToSkip(response.DocumentIdsToSkip);

                if (!string.IsNullOrEmpty(response.Message))
                {
                    _state.Visitor.AddOrReplaceCustomData("VisitorCustomDataValidationMessageId",
                        response.Message);
                }

                if (!string.IsNullOrWhiteSpace(response.NewVisitorTypeId))
                {
                    _state.Visitor.SetVisitorType(response.NewVisitorTypeId);
                }
                
                if (response.NewHostId.HasValue)
                {
                    _state.Visitor.HostId = response.NewHostId.Value;
                    _state.Visitor.HostFullName = response.NewHostFullName;
                }
            }

            await OnNext();
        }
        catch (Exception e)
        {
            DebugConsole.WriteError(e);
            _navigation.ScreenError("displaymessages_UnknownError");
        }
        finally
        {
            _navigation.SetLoading(false);
        }
    }

    private async Task OnNext()
    {
        _state.ChangeState(TriggerType.Next);
        // When the flow leads straight into another server-interactions step, Load recurses to run
        // its action, and each call sets and clears the loading flag itself.
        if (_state.CurrentState is ModelStates.ServerInteractionsStep)
        {
            await Load();
        }
        else
        {
            _navigation.ChangeScreen(_state.CurrentState);
        }
    }

    /// <summary>
    /// Passes an empty button list, so the layout is given no buttons while the step runs.
    /// </summary>
    private void SetupLayoutButtons() =>
        _navigation.ChangeButtons(new List<LayoutButtonType>());
}
