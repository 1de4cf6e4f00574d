/*
 * Builds AcceptedDocument records from two sources: the legal document models a visitor has worked
 * through in the app, and the backend visitor-info DTOs. For models, the first Convert copies the
 * identity fields and derives IsSigned from the status. It then picks a data extraction path by
 * runtime type: a file upload document yields one entry listing its files, a sectional document
 * yields one entry per questionnaire question followed by one per quiz question, and any other
 * document kind gets an empty data list. The DTO overload maps the nested data and item lists
 * field by field. IsStatusAcceptedDocument is a separate extension for testing a status.
 */
using System.Collections.Generic;
using System.Linq;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections.Quiz;
using AcceptedDataDto = zalsaRel.SignInApp.WebApi.Dto.Backend.VisitorInfo.AcceptedDataDto;
using AcceptedDocumentDto = zalsaRel.SignInApp.WebApi.Dto.Backend.VisitorInfo.AcceptedDocumentDto;
using DataItemDto = zalsaRel.SignInApp.WebApi.Dto.Backend.VisitorInfo.DataItemDto;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Logic;

public static class AcceptedDocumentConverter
{
    /// <summary>
    /// Returns null for a null document. IsSigned is true only for AcceptedAndSigned; Accepted and
    /// every other status give false.
    /// </summary>
    public static AcceptedDocument? Convert(LegalDocumentModel? document, DocumentStatus status)
    {
        if (document is null)
        {
            return null;
        }

        var result = new AcceptedDocument
        {
            Id = document.Id,
            Uid = document.Uid,
            VersionUid = document.VersionUid,
            IsSigned = status == DocumentStatus.AcceptedAndSigned,
        };

        // Starts empty so that document kinds matching no case below, such as PDF or video
        // documents, still get a non-null, empty Data list.
        var data = new List<AcceptedData>(0);

        switch (document)
        {
            case FileUploadLegalDocumentModel fileUploadDocument:
                // The helper returns null when no files were uploaded; in that case no entry is
                // added, rather than an entry with zero items.
                var fileUploadData = GetUploadedFilesData(fileUploadDocument.UploadedFiles);

                if (fileUploadData is not null)
                {
                    data.Add(fileUploadData);
                }

                break;
            case SectionalLegalDocumentModel sectionalDocument:
                // Questionnaire entries are always added before quiz entries, however the two
                // kinds of section are interleaved in DocumentSections.
                data.AddRange(GetQuestionnaireData(sectionalDocument));
                data.AddRange(GetQuizData(sectionalDocument));
                break;
        }

        result.Data = data;

        return result;
    }

#nullable disable

    /// <summary>
    /// Maps a backend DTO. The caller supplies IsSigned because no status is passed in. A null
    /// document gives null, and a null Data list leaves result.Data unset. The LINQ Select
    /// projections are deferred, so the AcceptedData and DataItem objects are built only when Data
    /// is enumerated.
    /// </summary>
    public static AcceptedDocument Convert(AcceptedDocumentDto document, bool isSigned)
    {
        if (document is null)
        {
            return null;
        }

        var result = new AcceptedDocument
        {
            Id = document.Id,
            Uid = document.Uid,
            VersionUid = document.VersionUid,
            IsSigned = isSigned,
        };

        if (document.Data is not null)
        {
            result.Data = document.Data.Select(x => new AcceptedData
            {
                Id = x.Id,
                Label = x.Label,
                Items = x.Items.Select(y => new DataItem
                {
                    Id = y.Id,
                    Label = y.Label,
                    Value = y.Value,
                }),
            });
        }

        return result;
    }

#nullable enable

    /// <summary>
    /// True for Accepted, AcceptedAndSigned and also Declined; any other status gives false.
    /// </summary>
    public static bool IsStatusAcceptedDocument(this DocumentStatus status)
    {
        return status is DocumentStatus.Accepted or DocumentStatus.AcceptedAndSigned or DocumentStatus.Declined;
    }

    /// <summary>
    /// Turns each uploaded file into an item whose label joins the name and the type with a dot and
    /// whose value is the file URL. For example, Name "report" and Type "pdf" give the label
    /// "report.pdf". The files' Id and Size are not carried over.
    /// </summary>
    private static AcceptedData? GetUploadedFilesData(IEnumerable<UploadedFileModel>? files)
    {
        if (files is null || !files.Any())
        {
            return null;
        }

        var items = new List<DataItem>();

        foreach (var item in files)
        {
            items.Add(new DataItem
            {
                Label = $"{item.Name}.{item.Type}",
                Value = item.Url,
            });
        }

        return new AcceptedData
        {
            Type = DataType.FileUpload,
            Items = items,
        };
    }

    private static IEnumerable<AcceptedData> GetQuestionnaireData(SectionalLegalDocumentModel sectionalLegalDocumentModel)
    {
        // Selects sections by their reported SectionType and then casts them. This relies on every
        // section that reports Questionnaire being a QuestionnaireSectionModel; otherwise Cast
        // throws InvalidCastException when the query is enumerated.
        var questionnaireSections = sectionalLegalDocumentModel.DocumentSections.Where(x => x.SectionType is LegalDocumentSectionType.Questionnaire).Cast<QuestionnaireSectionModel>();
        var sectionsData = new List<AcceptedData>();

        if (!questionnaireSections.Any())
        {
            return sectionsData;
        }

        foreach (var section in questionnaireSections)
        {
            // Each question becomes its own entry, labelled with the question text, so a section
            // with three questions adds three entries.
            sectionsData.AddRange(section.Questions.Select(x => new AcceptedData
            {
                Id = x.Id,
                Label = x.Text,
                Type = DataType.Questionnaire,
                Items = new DataItem[]
                {
                    new()
                    {
                        // The single item holds the checkbox state as bool.ToString(), so its
                        // value is "True" or "False".
                        Value = x.IsChecked.ToString(),
                    }
                },
            }));
        }

        return sectionsData;
    }

    private static IEnumerable<AcceptedData> GetQuizData(SectionalLegalDocumentModel sectionalLegalDocumentModel)
    {
        // Uses the same filter-by-SectionType-then-cast rule as the questionnaire path, here for
        // QuizSectionModel.
        var quizSections = sectionalLegalDocumentModel.DocumentSections.Where(x => x.SectionType is LegalDocumentSectionType.Quiz).Cast<QuizSectionModel>();
        var sectionsData = new List<AcceptedData>();

        if (!quizSections.Any())
        {
            return sectionsData;
        }

        foreach (var section in quizSections)
        {
            foreach (var question in section.Questions)
            {
                // Produces one entry per quiz question, with one item per answer option. An option
                // counts as chosen only when Answer is exactly "Y": "Y" gives "True", while null,
                // "N" or "y" give "False".
                var questionData = new AcceptedData
                {
                    Id = question.Id,
                    Label = question.Text,
                    Type = DataType.Quiz,
                    Items = question.Answers.Select(x => new DataItem() { Id = x.Id, Label = x.Text, Value = (x.Answer == "Y").ToString() }).ToList(),
                };

                sectionsData.Add(questionData);
            }
        }

        return sectionsData;
    }
}
