/*
 * Holds the display data for the meeting details panel, including a document list kept unique by
 * Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace zalsaRel.SignInApp.WebApp.Pages.Components.MeetingDetails.Models
{
    public class MeetingDetailsModel
    {
        public string? VisitorFullName { get; set; }
        public string? VisitorFirstName { get; set; }
        public string? VisitorLastName { get; set; }
        public string? VisitorTypeName { get; set; }
        public string? CompanyName { get; set; }
        public string? HostName { get; set; }
        public string? VisitorTypeLabelId { get; set; }
        public string? PhotoSrc { get; set; }

        public List<MeetingDetailsDocumentInformationModel> Documents => _documents;
        private readonly List<MeetingDetailsDocumentInformationModel> _documents = new(0);
        /// <summary>
        /// Null is ignored. A document whose Id is already present replaces the old entry: the old
        /// one is removed and the new one appended, so the list order follows the latest add.
        /// Adding A, B, then a new A leaves B, A.
        /// </summary>
        public void AddOrReplaceDocument(MeetingDetailsDocumentInformationModel? document)
        {
            if (document == null) { return; }

            var existingDocument = _documents.FirstOrDefault(x => x.Id == document.Id);
            if (existingDocument != null)
            {
                _documents.Remove(existingDocument);
            }

            _documents.Add(document);
        }
    }

    public class MeetingDetailsDocumentInformationModel
    {
        /// <summary>
        /// This is the key AddOrReplaceDocument uses to detect duplicates.
        /// </summary>
        public Guid Id { get; set; }
        public string? Name { get; set; }
        public string? StatusLabelId { get; set; }
        public string? StatusClass { get; set; }
    }
}
