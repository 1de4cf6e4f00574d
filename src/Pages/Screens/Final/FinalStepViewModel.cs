/*
 * Completes the visitor's chosen flow with the backend when the final step loads. Load reads the
 * flow type from shared page state and clears the layout buttons. It then builds a visitor DTO
 * from site configuration, visitor and hardware id, and calls the backend call that matches the
 * flow. Sign-out and fully completed sign-ins navigate to a success target, while pre-registration
 * leaves the user on this page. Any exception is logged and shown as an error screen, and
 * IsLoading is reset at the end.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using zalsaRel.SignInApp.WebApi.Dto.Constants;
using zalsaRel.SignInApp.WebApi.Dto.Backend.VisitorInfo;
using zalsaRel.SignInApp.WebApp.Application;
using zalsaRel.SignInApp.WebApp.Application.Clients.Backend;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;
using Microsoft.AspNetCore.Components;
using VisitorInfo = zalsaRel.SignInApp.WebApp.Application.ContentPage.State.VisitorInfo;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.Final
{
    public sealed class FinalStepViewModel
    {
        private readonly IContentPageNavigation _navigation;
        private readonly NavigationManager _navigationManager;
        private readonly IContentPageState _state;
        private readonly IBackendClient _client;

        public FlowType Flow { get; set; }
        public bool IsLoading { get; set; }

        public FinalStepViewModel(IContentPageNavigation navigation, IContentPageState state, IBackendClient client,
            NavigationManager navigationManager)
        {
            if (navigation is null || state is null || client is null)
            {
                throw new ArgumentException("Missing injected services");
            }

            _navigation = navigation;
            _state = state;
            _client = client;
            _navigationManager = navigationManager;
        }

        public async Task Load()
        {
            try
            {
                // Flow is set before the backend await, so the page already knows which component
                // to render once loading ends.
                Flow = _state.ApplicationFlowInfo.FlowType;
                SetupLayoutButtons();
                IsLoading = true;
                VisitorInfoDto visitorInfo = VisitorInfo.ToVisitorInfoDto(
                    _state.SiteConfiguration.CustomerId,
                    _state.SiteConfiguration.SiteId,
                    _state.SiteConfiguration.InternalSiteId,
                    _state.Visitor,
                    _state.HardwareId);
                switch (Flow)
                {
                    case FlowType.SignUpQr: 
                    case FlowType.SignUpSms:
                        await _client.CompletePreRegistration(visitorInfo, _state.ApplicationFlowInfo);
                        break;
                    case FlowType.SignOut:
                        await _client.CompleteSignOut(visitorInfo);
                        NavigateToSuccess();
                        break;
                    default:
                        // The guest id passed here prefers the flow info's value over the
                        // visitor's, as GetGuestIdIfExist shows.
                        string incompleteQr =
                            await _client.CompleteSignIn(_state.Consumer, visitorInfo, _state.ApplicationFlowInfo.FlowType, GetGuestIdIfExist());

                        // A null or empty result means sign-in finished and triggers navigation.
                        // Otherwise the returned QR text is stored in the completion state and the
                        // user stays on this page.
                        if (string.IsNullOrEmpty(incompleteQr))
                        {
                            NavigateToSuccess();
                            break;
                        }

                        _state.CompletionInfo.IncompleteQR = incompleteQr;
                        break;
                }
            }
            catch (Exception ex)
            {
                // Failures from building the DTO, the backend calls or navigation all end here and
                // send the user to the error screen with the unknown-error message key.
                DebugConsole.WriteError(ex);
                _navigation.ScreenError("displaymessages_UnknownError");
            }
            finally
            {
                // This runs on both success and failure, so the spinner is always removed.
                IsLoading = false;
            }
        }

        private void NavigateToSuccess()
        {
            // Kiosk consumers get a custom-scheme URI with forceLoad, chosen by whether the flow
            // is sign-out. Every other consumer goes to the in-app /success route.
            if (_state.Consumer == Consumer.Kiosk)
            {
                var uri = _state.ApplicationFlowInfo.FlowType == FlowType.SignOut
                    ? "zalsarel://companion/signoutcompleted?success=true"
                    : "zalsarel://companion/signincompleted?success=true";
                
                _navigationManager.NavigateTo(uri, forceLoad: true);
            }
            else
            {
                _navigationManager.NavigateTo("/success");
            }
        }

        private void SetupLayoutButtons()
        {
            // An empty list leaves the layout with no buttons during the final step.
            _navigation.ChangeButtons(new List<LayoutButtonType>());
        }

        private Guid? GetGuestIdIfExist()
        {
            // The flow info's guest id wins. The visitor's guest id is used only when that one is
            // null, and the result may still be null.
            return _state.ApplicationFlowInfo.GuestId ?? _state.Visitor.GuestId;
        }
    }
}
