/*
 * Plays a video legal document through the injected player service and marks the model viewed when
 * the player reports that the video ended. The end handler is subscribed on initialization and
 * removed on disposal, after the player itself is disposed. Each parameter update is compared with
 * the last played URL. A changed URL triggers a re-render, and the post-render hook then starts
 * playback and records the URL, so each URL is played once until it changes.
 */
using System;
using System.Threading.Tasks;
using zalsaRel.SignInApp.WebApp.Application.Services;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models;
using Microsoft.AspNetCore.Components;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Components.Video
{
    public class VideoLegalDocumentBase : ComponentBase, IAsyncDisposable
    {
        /// <summary>
        /// Last URL handed to the player. It is null before the first playback, so a model with any
        /// non-null URL counts as new.
        /// </summary>
        private string _previousFileUrl;

        [Inject]
        protected VideoPlayerService VideoPlayer { get; set; }

        [Parameter]
        public VideoLegalDocumentModel Model { get; set; }

        protected override void OnInitialized()
        {
            UpdateEventListeners(isSubscribe: true);
        }

        protected override void OnParametersSet()
        {
            if (ShouldReloadDocument())
            {
                StateHasChanged();
            }
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (ShouldReloadDocument())
            {
                await ReloadDocumentAsync();
            }
        }

        public async ValueTask DisposeAsync()
        {
            await VideoPlayer.DisposeAsync();
            UpdateEventListeners(isSubscribe: false);
        }

        private bool ShouldReloadDocument()
        {
            // A null model never reloads. A model whose FileUrl is null also matches the initial
            // null and is never played.
            return Model != null && _previousFileUrl != Model.FileUrl;
        }

        private void OnVideoEndHandler()
        {
            Model.IsViewed = true;
        }

        private async Task ReloadDocumentAsync()
        {
            await VideoPlayer.Play(Model.FileUrl, Model.Header);
            // The URL is recorded only after Play completes, so if Play throws, the next render
            // tries again.
            _previousFileUrl = Model.FileUrl;
        }

        private void UpdateEventListeners(bool isSubscribe)
        {
            if (isSubscribe)
            {
                VideoPlayer.OnVideoEndHandler += OnVideoEndHandler;
            }
            else
            {
                VideoPlayer.OnVideoEndHandler -= OnVideoEndHandler;
            }
        }
    }
}
