/*
 * Carries the customer, site and visitor ids that start employee pre-registration.
 */
using System;

namespace zalsaRel.SignInApp.WebApp.Application.ContentPage.Services.InitialData.Query
{
    public class EmployeePreRegistrationParams
    {
        public Guid CustomerId { get; set; }

        public Guid SiteId { get; set; }

        public Guid VisitorId { get; set; }
    }

}
