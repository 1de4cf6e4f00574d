/*
 * Carries the customer and guest ids for a touchless guest sign-in.
 */
using System;

namespace zalsaRel.SignInApp.WebApp.Application.ContentPage.Services.InitialData.Query
{
    public class TouchlessSignInParams
    {
        /// <summary>
        /// QR to GUEST
        /// </summary>
        public Guid CustomerId { get; set; }

        public Guid GuestId { get; set; }
    }
}
