/*
 * Records a legal document's id, name and status; VisitorInfo keeps one per Id.
 */
using System;

namespace zalsaRel.SignInApp.WebApp.Application.ContentPage.State
{
    public class DocumentInformation
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public DocumentStatus Status { get; set; }
    }
}
