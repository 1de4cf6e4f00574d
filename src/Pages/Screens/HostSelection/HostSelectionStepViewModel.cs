/*
 * Drives the host selection screen. LoadAsync fetches pinned hosts under the page's loading
 * overlay. Setting SearchText starts a 500 ms debounce; when it elapses, a backend search runs if
 * the text is long enough, and Hosts is refilled. HostsChanged and LoadingChanged tell the
 * component to re-render. Selecting a host writes it into the shared visitor state and moves the
 * flow forward. Each new search text cancels the previous request's token and replaces the timer,
 * so only the latest text is searched.
 */
using zalsaRel.Core.AppFlow.Model;
using zalsaRel.SignInApp.WebApp.Application;
using zalsaRel.SignInApp.WebApp.Application.Clients.Backend;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;
using zalsaRel.SignInApp.WebApi.Dto.Backend.HostSelection;
using zalsaRel.SignInApp.WebApp.Pages.Screens.HostSelection.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Timer = System.Timers.Timer;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.HostSelection
{
    public sealed class HostSelectionStepViewModel : IDisposable
    {
        private readonly IBackendClient _client;
        private readonly IContentPageNavigation _navigation;
        private readonly IContentPageState _state;
        private readonly BackendUrl _backendUrl;

        public event EventHandler OnHostsChanged;
        public event EventHandler OnLoadingChanged;

        /// <summary>
        /// Token for the in-flight search; replaced on every SearchText change and set to null once
        /// cancelled.
        /// </summary>
        private CancellationTokenSource _cts            = new CancellationTokenSource();
        /// <summary>
        /// Debounce timer; non-null only between a text change and the tick that starts a search.
        /// </summary>
        private Timer _debounceTimer                    = null;
        private string _searchText;
        /// <summary>
        /// Raw flag; ShowPinnedHosts also requires a non-empty PinnedHosts list.
        /// </summary>
        private bool _showPinnedHosts = false;

        /// <summary>
        /// LoadHosts clears and refills this list in place rather than replacing it.
        /// </summary>
        public IList<HostModel> Hosts { get; set; }             = new List<HostModel>(0);
        public IList<HostModel> PinnedHosts { get; set; }       = new List<HostModel>(0);

        public string SearchText
        {
            get => _searchText;
            set
            {
                // Setting the same text again leaves the pending timer and request untouched.
                if (value != _searchText)
                {
                    _searchText = value;

                    // Cancelling the old token before creating a new one makes a still-running
                    // older search observe cancellation. Typing "ab" then "abc" within 500 ms
                    // therefore searches only "abc".
                    CancelRequest();
                    DisposeTimer();

                    _cts            = new CancellationTokenSource();
                    // AutoReset stays at its default, so while the text is too short the timer
                    // keeps elapsing every 500 ms until a search actually starts.
                    _debounceTimer  = new Timer(500);
                    _debounceTimer.Elapsed += OnHostsSearch;
                    _debounceTimer.Enabled = true;
                    _debounceTimer.Start();
                }
            }
        }

        public bool IsLoading { get; private set; }

        public bool ShowHostNotFoundMessage { get; private set; }
        public bool ShowPinnedHosts => _showPinnedHosts && PinnedHosts != null && PinnedHosts.Any();
        public bool ShowHosts => Hosts != null && Hosts.Any();

        public HostSelectionStepViewModel(IBackendClient client, IContentPageNavigation navigation, IContentPageState state, BackendUrl backendUrl)
        {
            _client     = client;
            _navigation = navigation;
            _state      = state;
            _backendUrl = backendUrl;
        }

        /// <summary>
        /// LoadPinnedHosts catches its own errors, so this catch handles failures from SetLoading
        /// or SetupLayoutButtons; the overlay is cleared either way.
        /// </summary>
        public async Task LoadAsync()
        {
            try
            {
                _navigation.SetLoading(true);

                SetupLayoutButtons();
                await LoadPinnedHosts();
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

        public void OnPrevious()
        {
            _state.ChangeState(TriggerType.Previous);
            _navigation.ChangeScreen(_state.CurrentState);
        }

        /// <summary>
        /// Host id and name are stored before the Next trigger, so the state the flow moves into
        /// already has them.
        /// </summary>
        public void OnSelectHost(HostModel host)
        {
            _state.Visitor.HostId       = host.Id;
            _state.Visitor.HostFullName = host.FullName;
            _state.ChangeState(TriggerType.Next);
            _navigation.ChangeScreen(_state.CurrentState);
        }

        /// <summary>
        /// The timer is disposed first, which unhooks OnHostsSearch, so no new search can start
        /// after the token is cancelled.
        /// </summary>
        public void Dispose()
        {
            DisposeTimer();
            CancelRequest();
        }

        /// <summary>
        /// Null or empty text never searches, even with a minimum of 0. With a minimum of 3, "ab"
        /// gives false and "abc" gives true.
        /// </summary>
        internal static bool CanRunSearch(int minCharacters, string searchText)
        {
            if (string.IsNullOrEmpty(searchText))
            {
                return false;
            }

            return searchText.Length >= minCharacters; 
        }

        private void CancelRequest()
        {
            if (_cts != null)
            {
                _cts.Cancel();
                _cts.Dispose();
                _cts = null;
            }
        }

        private void DisposeTimer()
        {
            if (_debounceTimer != null)
            {
                _debounceTimer.Enabled = false;
                _debounceTimer.Elapsed -= OnHostsSearch;
                _debounceTimer.Dispose();
                _debounceTimer = null;
            }
        }

        /// <summary>
        /// Replaces the current results with the mapped DTO hosts, keeping the same list instance.
        /// </summary>
        internal void LoadHosts(HostsDto dto)
        {
            Hosts.Clear();
            
            foreach (var item in dto.Hosts.Select(ToModel))
            {
                Hosts.Add(item);
            }
        }

        /// <summary>
        /// PictureUrl points at the backend picture for this host, while DisplayUrl keeps
        /// HostModel's default avatar.
        /// </summary>
        internal HostModel ToModel(HostDto dto)
        {
            return new HostModel
            {
                Id          = dto.Id,
                FullName    = dto.FullName,
                Division    = dto.Division,
                PictureUrl  = GetHostPictureUrl(dto.Id)
            };
        }

        /// <summary>
        /// Timer event handler, hence async void; every exception is caught here. Because the early
        /// return is inside the try, the finally still raises HostsChanged on each short-text tick.
        /// </summary>
        private async void OnHostsSearch(object sender, System.Timers.ElapsedEventArgs args)
        {
            try
            {
                if (!CanRunSearch(_state.SiteConfiguration.Features.HostSelection.HostSearchMinCharacters, _searchText))
                {
                    _showPinnedHosts = true;
                    return;
                }

                // Stopping the timer here means a slow request is not followed by repeated
                // searches for the same text.
                DisposeTimer();
                
                IsLoading        = true;
                _showPinnedHosts = false;

                LoadingChanged();

                var dto = await _client.SearchHostsAsync(_state.SiteConfiguration.CustomerId, 
                                                         _state.SiteConfiguration.SiteId, 
                                                         _searchText,
                                                         _state.SiteConfiguration.Features.HostSelection.IsFullMatchSearch,                                                         
                                                         _cts.Token);
                LoadHosts(dto);

                // Set only after a successful search; on failure Hosts and this flag keep their
                // previous values.
                ShowHostNotFoundMessage = !Hosts.Any();
            }
            catch (Exception e)
            {
                DebugConsole.WriteError(e);
            }
            finally
            {
                // Loading is cleared in finally, but only HostsChanged is raised. The component's
                // shared handler re-renders on either event, so the loading state still updates.
                IsLoading = false;
                HostsChanged();
            }
        }

        private async Task LoadPinnedHosts()
        {
            try
            {
                // If this fails, PinnedHosts stays an empty list and _showPinnedHosts stays false,
                // so the pinned section is hidden.
                var pinnedHostsDto = await _client.GetPinnedHostsAsync(_state.SiteConfiguration.CustomerId, _state.SiteConfiguration.SiteId);
                
                PinnedHosts         = pinnedHostsDto.Hosts.Select(ToModel).ToList();
                _showPinnedHosts    = true;
            }
            catch (Exception e)
            {
                DebugConsole.WriteError(e);
            }
            finally
            {
                HostsChanged();
            }
        }

        private void SetupLayoutButtons()
        {
            // This screen shows only the Previous button; its click arrives through the
            // component's OnPreviousScreen handler.
            _navigation.ChangeButtons(new List<LayoutButtonType>
            {
                LayoutButtonType.Previous
            });
        }

        private void HostsChanged()
        {
            OnHostsChanged?.Invoke(this, EventArgs.Empty);
        }

        private void LoadingChanged()
        {
            OnLoadingChanged?.Invoke(this, EventArgs.Empty);
        }

        private string GetHostPictureUrl(int hostId)
        {            
            return _backendUrl.GetHostPictureUrl(_state.SiteConfiguration.CustomerId, _state.SiteConfiguration.SiteId, hostId);
        }
    }
}
