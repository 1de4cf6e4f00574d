/*
 * Converts the backend legal documents DTO into the page's model types, with one model class for
 * each document type: sectional, PDF, file upload and video. The public ToModels walks the
 * document list and skips null entries and documents whose type has no mapping. It returns an
 * empty list when the DTO or its list is null. Sectional documents also have their sections
 * converted. Quiz and questionnaire DTOs are copied question by question and answer by answer into
 * new model objects, and header sections are dropped.
 */
using System;
using System.Collections.Generic;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.LegalDocuments.LegalDocumentSections;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.LegalDocuments.LegalDocumentSections.Questionnaire;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.LegalDocuments.LegalDocumentSections.Quiz;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.LegalDocuments;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections.Questionnaire;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections.Quiz;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Logic
{
    public static class LegalDocumentSectionConverter
    {
        public static List<LegalDocumentModel> ToModels(LegalDocumentsDto documentsDto)
        {
            // The result is never null: a missing DTO or document list gives an empty list.
            var documentModels = new List<LegalDocumentModel>();

            var documentsDtoList = documentsDto?.Documents;
            if (documentsDtoList == null)
            {
                return documentModels;
            }

            foreach (var legalDocument in documentsDtoList)
            {
                // Null entries are skipped here because ToModel reads dto.DocumentType without a
                // null check.
                if (legalDocument == null) continue;

                var legalDocumentModel = ToModel(legalDocument);
                // ToModel returns null for unmapped document types. Those documents are dropped
                // rather than failing the whole list.
                if (legalDocumentModel != null)
                {
                    documentModels.Add(legalDocumentModel);
                }
            }

            return documentModels;
        }

        internal static LegalDocumentModel ToModel(LegalDocumentDto dto)
        {
            // Every branch copies Id, Uid, VersionUid, IsMandatory, IsSignable, Header,
            // AcceptDeclineRule, FlowType and the two applicability lists, and then adds its
            // type-specific field.
            switch (dto.DocumentType)
            {
                // Only sectional documents carry sections. Their list comes from the overload
                // below, which never returns null.
                case LegalDocumentType.Sectional:
                    return new SectionalLegalDocumentModel
                    {
                        Id = dto.Id,
                        Uid = dto.Uid,
                        VersionUid = dto.VersionUid,
                        IsMandatory = dto.IsMandatory,
                        IsSignable = dto.IsSignable,
                        Header = dto.Header,
                        AcceptDeclineRule = dto.AcceptDeclineRule,
                        DocumentSections = ToModel(dto.DocumentSections),
                        FlowType = dto.FlowType,
                        ApplicableLanguages = dto.ApplicableLanguages,
                        ApplicableVisitorTypes = dto.ApplicableVisitorTypes
                    };
                // PDF and video models both take FileUrl. The video model's URL is the one
                // VideoLegalDocumentBase hands to the player.
                case LegalDocumentType.Pdf:
                    return new PdfLegalDocumentModel
                    {
                        Id = dto.Id,
                        Uid = dto.Uid,
                        IsMandatory = dto.IsMandatory,
                        IsSignable = dto.IsSignable,
                        FileUrl = dto.FileUrl,
                        Header = dto.Header,
                        AcceptDeclineRule = dto.AcceptDeclineRule,
                        VersionUid = dto.VersionUid,
                        FlowType = dto.FlowType,
                        ApplicableLanguages = dto.ApplicableLanguages,
                        ApplicableVisitorTypes = dto.ApplicableVisitorTypes
                    };
                // File upload documents take Instructions instead of a URL. Their UploadedFiles
                // can be filled later from accepted data by
                // LegalDocumentMapper.PopulateFileUpload.
                case LegalDocumentType.FileUpload:
                    return new FileUploadLegalDocumentModel
                    {
                        Id = dto.Id,
                        Uid = dto.Uid,
                        IsMandatory = dto.IsMandatory,
                        IsSignable = dto.IsSignable,
                        Header = dto.Header,
                        AcceptDeclineRule = dto.AcceptDeclineRule,
                        Instructions = dto.Instructions,
                        VersionUid = dto.VersionUid,
                        FlowType = dto.FlowType,
                        ApplicableLanguages = dto.ApplicableLanguages,
                        ApplicableVisitorTypes = dto.ApplicableVisitorTypes
                    };
                case LegalDocumentType.Video:
                    return new VideoLegalDocumentModel
                    {
                        Id = dto.Id,
                        Uid = dto.Uid,
                        IsMandatory = dto.IsMandatory,
                        IsSignable = dto.IsSignable,
                        Header = dto.Header,
                        AcceptDeclineRule = dto.AcceptDeclineRule,
                        FileUrl = dto.FileUrl,
                        VersionUid = dto.VersionUid,
                        FlowType = dto.FlowType,
                        ApplicableLanguages = dto.ApplicableLanguages,
                        ApplicableVisitorTypes = dto.ApplicableVisitorTypes
                    };
                // Any other document type value maps to null, which ToModels filters out.
                default:
                    return null;
            }
        }

        private static IList<ILegalDocumentSection> ToModel(IEnumerable<ILegalDocumentSectionDto> sections)
        {
            if (sections == null)
            {
                // A null section list gives an empty list, so a sectional model always receives a
                // non-null section list.
                return new List<ILegalDocumentSection>(0);
            }

            var sectionModels = new List<ILegalDocumentSection>();

            foreach (var section in sections)
            {
                // Kept sections stay in their DTO order. A section of a type not listed here falls
                // through and is not added.
                switch (section)
                {
                    // Header sections match first and add nothing to the model list.
                    case HeaderSectionDto headerSection:
                        break;
                    case QuizSectionDto quiz:
                        sectionModels.Add(ToQuizModel(quiz));
                        break;
                    case QuestionnaireSectionDto questionnaire:
                        sectionModels.Add(ToQuestionnaireModel(questionnaire));
                        break;
                    case FooterSectionDto footerSectionDto:
                        sectionModels.Add(ToFooterModel(footerSectionDto));
                        break;
                    case ParagraphSectionDto paragraph:
                        sectionModels.Add(ToParagraphModel(paragraph));
                        break;
                }
            }
            return sectionModels;
        }

        private static ILegalDocumentSection ToParagraphModel(ParagraphSectionDto paragraph)
        {
            return new ParagraphSectionModel()
            {
                Text = paragraph.Text
            };
        }

        private static ILegalDocumentSection ToFooterModel(FooterSectionDto footer)
        {
            return new FooterSectionModel()
            {
                Text = footer.Text 
            };
        }

        private static ILegalDocumentSection ToQuestionnaireModel(QuestionnaireSectionDto questionnaire)
        {
            // Questions are added to the model's list rather than assigned, so that list must
            // already exist. A null DTO question list yields a section with no questions.
            var questionnaireSectionModel = new QuestionnaireSectionModel();
            if (questionnaire.Questions != null)
            {
                foreach (var question in questionnaire.Questions)
                {
                    var questionModel = ToQuestionnaireQuestionModel(question);
                    questionnaireSectionModel.Questions.Add(questionModel);
                }
            }

            return questionnaireSectionModel;
        }
        private static QuizSectionModel ToQuizModel(QuizSectionDto quiz)
        {
            var quizSectionModel = new QuizSectionModel();
            // A null DTO question list yields a quiz section with no questions, as for
            // questionnaires.
            if (quiz.Questions != null)
            {
                foreach (var question in quiz.Questions)
                {
                    var questionModel = ToQuizQuestionModel(question);
                    quizSectionModel.Questions.Add(questionModel);
                }
            }

            return quizSectionModel;
        }

        private static QuestionnaireQuestionModel ToQuestionnaireQuestionModel(QuestionnaireQuestionDto question)
        {
            // IsChecked from the DTO is the starting state, which LegalDocumentMapper can
            // overwrite from accepted data.
            return new QuestionnaireQuestionModel()
            {
                Type = question.Type,
                Id = question.Id,
                Text = question.Text,
                CanLeaveUnchecked = question.CanLeaveUnchecked,
                IsChecked = question.IsChecked
            };
        }

        private static QuizQuestionModel ToQuizQuestionModel(QuizQuestionDto question)
        {
            var quizQuestionModel = new QuizQuestionModel()
            {
                QuestionType = question.QuestionType,
                Id = question.Id,
                Text = question.Text,
            };

            // Answers are copied into new models, so the mapper can later rewrite Answer to "Y" or
            // "N" without changing the DTO.
            if (question.Answers != null)
            {
                foreach (var answer in question.Answers)
                {
                    // CorrectAnswer is carried over because the mapper uses its presence to choose
                    // between "N" and keeping the stored Answer.
                    var answerModel = new QuizAnswerModel()
                    {
                        Id = answer.Id,
                        Text = answer.Text,
                        Answer = answer.Answer,
                        CorrectAnswer = answer.CorrectAnswer
                    };
                    quizQuestionModel.Answers.Add(answerModel);
                }
            }

            return quizQuestionModel;
        }
    }
}
