/*
 * Produces the DocumentInformation summary for a legal document by copying its Uid as Id, its
 * Header as Name, and the given status, with one adjustment for videos.
 */
using System;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Logic;

public static class DocumentInformationConverter
{
    public static DocumentInformation? Convert(LegalDocumentModel document, DocumentStatus status)
    {
        if (document is null)
        {
            return null;
        }

        var documentInfo = new DocumentInformation
        {
            Id = document.Uid,
            Name = document.Header,
            Status = status,
        };

        switch (documentInfo.Status)
        {
            // The when clause applies to both statuses, so an Accepted or AcceptedAndSigned video
            // document is reported as Viewed. Other documents and statuses keep the status passed
            // in.
            case DocumentStatus.Accepted or DocumentStatus.AcceptedAndSigned when document is VideoLegalDocumentModel:
            {
                documentInfo.Status = DocumentStatus.Viewed;
                break;
            }
        }

        return documentInfo;
    }
}
