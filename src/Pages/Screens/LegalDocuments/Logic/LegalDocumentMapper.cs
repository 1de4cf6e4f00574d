/*
 * Copies a previously accepted document's stored data back onto freshly built legal document
 * models. File upload documents take their file list from a single data entry. Quiz and
 * questionnaire sections are matched to data entries by question Id, and quiz answers are matched
 * further by answer Id. The models are changed in place, and each section's question list is also
 * reassigned to the instance that is returned.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections.Questionnaire;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections.Quiz;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Logic
{
    public static class LegalDocumentMapper
    {
        /// <summary>
        /// The accepted data is populated to the file upload legal document within different events
        /// from the current legal document: <see cref="LegalDocument.OnUploadingFiles"/> and <see cref="LegalDocument.OnFilesUploaded"/>.
        /// Each event is triggered when the file is added, uploaded and/or deleted. This code avoid this pattern and create two list: The files 'uploads' and the
        /// files to 'delete'.
        /// </summary>
        internal static void PopulateFileUpload(FileUploadLegalDocumentModel fileUploadDocument, AcceptedDocument document)
        {
            // Multiple Uploaded files are removed from this method. In the future if is need to add again the Uploaded files, it needs to be tested again
            if (document.Data?.Count() != 1) { return; }

            // This point is reached only with exactly one data entry. A null Data also returns
            // above, because the null count does not equal 1.
            var data = document.Data.FirstOrDefault();
            // Each item's Label is split into name and extension, and its Value becomes the URL.
            // For example, "report.final.pdf" gives Name "report.final" and Type "pdf".
            if (data?.Items == null || !data.Items.Any()) { return; }

            // Options: Single Uploaded file
            fileUploadDocument.UploadedFiles = data.Items.Select(file => new UploadedFileModel
            {
                Name = Path.GetFileNameWithoutExtension(file.Label),
                Type = Path.GetExtension(file.Label)?.TrimStart('.'),
                Url = file.Value
            }).ToList();
        }

        internal static void PopulateDocumentSections(IList<ILegalDocumentSection> documentSections, AcceptedDocument document)
        {
            if (documentSections == null || !documentSections.Any()) { return; }

            foreach (var section in documentSections)
            {
                switch (section)
                {
                    case QuizSectionModel quiz:
                        quiz.Questions = PopulateQuizQuestionModel(quiz.Questions, document);
                        break;
                    case QuestionnaireSectionModel questionnaire:
                        questionnaire.Questions = PopulateQuestionnaireQuestionModel(questionnaire.Questions, document);
                        break;
                    // Sections other than quiz and questionnaire are left as built.
                    default:
                        continue;
                }
            }
        }

        private static IList<QuizQuestionModel> PopulateQuizQuestionModel(IList<QuizQuestionModel> questions, AcceptedDocument document)
        {
            if (questions == null || !questions.Any()) { return questions; }

            foreach (var question in questions)
            {
                // Data must be non-null here. A question with no matching data entry keeps the
                // answers it was built with.
                var acceptedQuestion = document.Data.FirstOrDefault(x => x.Id == question.Id);
                if (acceptedQuestion == null) { continue; }

                foreach (var answer in question.Answers)
                {
                    // Answers are matched by Id within the question's entry. An unmatched answer
                    // keeps its current value.
                    var acceptedAnswer = acceptedQuestion.Items.FirstOrDefault(x => x.Id == answer.Id);
                    if (acceptedAnswer == null) { continue; }
                    answer.Answer = GetCorrectAnswerForQuiz(acceptedAnswer, answer);
                }
            }

            return questions;
        }

        private static string GetCorrectAnswerForQuiz(DataItem item, QuizAnswerModel answer)
        {
            // A stored value that parses as true marks the answer "Y". Otherwise, an answer with a
            // CorrectAnswer becomes "N", and one without keeps its current Answer. For example,
            // Value "True" gives "Y", while "false" or "abc" gives "N" when CorrectAnswer is set.
            if (bool.TryParse(item.Value, out var isChecked) && isChecked)
            {
                return "Y";
            }
            if (!string.IsNullOrEmpty(answer.CorrectAnswer))
            {
                return "N";
            }

            return answer.Answer;
        }

        private static IList<QuestionnaireQuestionModel> PopulateQuestionnaireQuestionModel(IList<QuestionnaireQuestionModel> questions, AcceptedDocument document)
        {
            if (questions == null || !questions.Any()) { return questions; }

            foreach (var question in questions)
            {
                var acceptedQuestion = document.Data.FirstOrDefault(x => x.Id == question.Id);
                // Only the first item of the matched entry is read, because a questionnaire
                // question holds a single checked state.
                var acceptedAnswer = acceptedQuestion?.Items.FirstOrDefault();

                if (acceptedAnswer == null) { continue; }

                // Any value that does not parse as true, such as "yes", leaves the question
                // unchecked.
                question.IsChecked = bool.TryParse(acceptedAnswer.Value, out var isChecked) && isChecked;
                // IsDirty is set for every matched question, whether it ends checked or not.
                question.IsDirty = true;
            }

            return questions;
        }
    }
}
