/*
 * Holds the customer id, sign-in session id, TOTP code and flow type for an employee-initiated
 * sign-in, using plain setters with no validation.
 */
using System;
using zalsaRel.SignInApp.WebApi.Dto.Constants;

namespace zalsaRel.SignInApp.WebApp.Application.ContentPage.Services.InitialData.Query
{
    public class EmployeeSignInParams
    {
        /// <summary>
        /// QR
        /// </summary>
        public Guid CustomerId { get; set; }

        public Guid SignInSessionId { get; set; }

        public string Totp { get; set; }

        public FlowType FlowType { get; set; }
    }

}
