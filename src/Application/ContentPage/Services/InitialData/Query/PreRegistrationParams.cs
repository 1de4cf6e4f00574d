/*
 * Carries the customer and guest ids that start a guest pre-registration flow.
 */
using System;

namespace zalsaRel.SignInApp.WebApp.Application.ContentPage.Services.InitialData.Query
{
    public class PreRegistrationParams
    {
        /// <summary>
        /// QR & Email
        /// </summary>
        public Guid CustomerId { get; set; }

        public Guid GuestId { get; set; }
    }

}
