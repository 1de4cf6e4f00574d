/*
 * Holds the customer id, session id and TOTP code that identify an employee-initiated sign-out
 * request.
 */
using System;

namespace zalsaRel.SignInApp.WebApp.Application.ContentPage.Services.InitialData.Query
{
    public class EmployeeSignOutParams
    {
        /// <summary>
        /// QR
        /// </summary>
        public Guid CustomerId { get; set; }

        public Guid SignInSessionId { get; set; }

        public string Totp { get; set; }
    }

}
