using System;
using System.Collections.Generic;
using System.Linq;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.SiteConfiguration;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;
using zalsaRel.SignInApp.WebApp.Shared.Components;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.Final.Components.SignIn
{
    /// <summary>
    /// A sign-in that must be finished at a kiosk: its QR names the incomplete sign-in and the
    /// kiosk the visitor chose.
    /// </summary>
    public sealed class SignInComponentViewModel
    {
        private readonly IContentPageState _state;

        public string IncompleteQR { get; private set; }

        public List<SelectComponentOptionModel> Devices { get; private set; } = new List<SelectComponentOptionModel>(0);

        public Guid SelectedDeviceId { get; set; }

        public string QRCodeValue => $"{IncompleteQR}|{SelectedDeviceId}";

        public SignInComponentViewModel(IContentPageState state)
        {
            _state = state ?? throw new ArgumentException("Missing injected services");
        }

        /// <summary>
        /// The first kiosk is chosen until the visitor picks another.
        /// </summary>
        public void Load()
        {
            IncompleteQR = _state.CompletionInfo.IncompleteQR;

            var devices = _state.SiteConfiguration.General.KioskDevices?.ToList() ?? new List<KioskDeviceDto>(0);
            SelectedDeviceId = devices.FirstOrDefault()?.Id ?? Guid.Empty;
            Devices = devices.Select(x => new SelectComponentOptionModel
            {
                Key = x.Id.ToString(),
                Value = x.Name,
                IsSelected = x.Id == SelectedDeviceId
            }).ToList();
        }
    }
}
