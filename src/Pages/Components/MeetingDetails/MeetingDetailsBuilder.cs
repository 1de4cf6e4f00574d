/*
 * Turns the content page's visitor state into display models for the meeting details panel.
 * Visitor fields are read by key, the photo becomes an image source, and each document is mapped
 * with a CSS class and a label id taken from its status. Missing first or last names are then
 * filled from the full name.
 */
using System;
using zalsaRel.SignInApp.WebApi.Dto.Constants;
using zalsaRel.SignInApp.WebApi.Dto.Helpers;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;
using zalsaRel.SignInApp.WebApp.Application.Helpers;
using DocumentStatus = zalsaRel.SignInApp.WebApp.Application.ContentPage.State.DocumentStatus;
using zalsaRel.SignInApp.WebApp.Pages.Components.MeetingDetails.Models;

namespace zalsaRel.SignInApp.WebApp.Pages.Components.MeetingDetails
{
    internal static class MeetingDetailsBuilder
    {
        internal static MeetingDetailsModel? ToModel(VisitorInfo? visitorInfo)
        {
            if (visitorInfo == null) { return null; }

            // The visitor type label id lowercases the type and replaces spaces with underscores.
            // A type "Day Visitor" gives "select_visitor_item_day_visitor", and a null type gives
            // "select_visitor_item_".
            var model = new MeetingDetailsModel
            {
                VisitorFullName = visitorInfo.FieldsData.GetValue("VisitorName"),

                VisitorFirstName = visitorInfo.FieldsData.GetValue("FirstName"),
                VisitorLastName = visitorInfo.FieldsData.GetValue("LastName"),

                CompanyName = visitorInfo.FieldsData.GetValue("CompanyName"),

                HostName = visitorInfo.HostFullName,

                PhotoSrc = VisitorPhotoHelper.GetPhotoSrc(visitorInfo.PhotoBitmap),

                VisitorTypeLabelId = $"select_visitor_item_{visitorInfo.GetVisitorType()?.Replace(" ", "_").ToLower()}"
            };

            // Documents sharing an Id collapse to the last one mapped, and null mapping results
            // are ignored by the model.
            foreach (var documentInformation in visitorInfo.DocumentsInformation)
            {
                model.AddOrReplaceDocument(ToModel(documentInformation));
            }

            // Without a full name there is nothing to split, so empty first or last names stay as
            // read.
            if (string.IsNullOrEmpty(model.VisitorFullName)) { return model; }

            // A name read from its own field takes precedence; splitting only fills the gaps.
            if (string.IsNullOrEmpty(model.VisitorFirstName))
            {
                model.VisitorFirstName = FullNameHelper.GetFirstName(model.VisitorFullName);
            }

            if (string.IsNullOrEmpty(model.VisitorLastName))
            {
                model.VisitorLastName = FullNameHelper.GetLastName(model.VisitorFullName);
            }

            return model;
        }

        internal static MeetingDetailsDocumentInformationModel? ToModel(DocumentInformation? document)
        {
            if (document == null) { return null; }

            return new MeetingDetailsDocumentInformationModel()
            {
                Id = document.Id,
                Name = document.Name,
                StatusClass = GetCssClass(document.Status),
                StatusLabelId = GetLabelId(document.Status)
            };
        }

        /// <summary>
        /// Both accepted statuses share one style. Any status outside these four throws, which
        /// stops the whole visitor model from being built.
        /// </summary>
        private static string GetCssClass(DocumentStatus status)
        {
            return status switch
            {
                DocumentStatus.Accepted => "accepted",
                DocumentStatus.AcceptedAndSigned => "accepted",
                DocumentStatus.Viewed => "viewed",
                DocumentStatus.Declined => "declined",
                _ => throw new NotImplementedException()
            };
        }

        /// <summary>
        /// Covers the same four statuses as the CSS mapping, with the same throwing fallback;
        /// declined uses the decline disclaimer's label.
        /// </summary>
        private static string GetLabelId(DocumentStatus status)
        {
            return status switch
            {
                DocumentStatus.Accepted => "word_accepted",
                DocumentStatus.AcceptedAndSigned => "word_accepted",
                DocumentStatus.Viewed => "word_viewed",
                DocumentStatus.Declined => "disclaimer_decline",
                _ => throw new NotImplementedException()
            };
        }
    }
}
