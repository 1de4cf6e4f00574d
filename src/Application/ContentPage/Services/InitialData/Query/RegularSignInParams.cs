/*
 * Holds the customer id, device id and TOTP code for a regular sign-in started from a device's QR
 * code.
 */
using System;

namespace zalsaRel.SignInApp.WebApp.Application.ContentPage.Services.InitialData.Query
{
    public class RegularSignInParams
    {
        /// <summary>
        /// QR
        /// </summary>
        public Guid CustomerId { get; set; }

        public Guid DeviceId { get; set; }

        public string Totp { get; set; }
    }

}
