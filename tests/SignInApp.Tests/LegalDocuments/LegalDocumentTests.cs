/*
 * Covers how legal documents move from JSON to view models and how their questions validate. The
 * Documents JSON is read with Web defaults plus LegalDocumentSectionsConverter, which builds each
 * section DTO from its sectionType. LegalDocumentSectionConverter.ToModels then maps each document
 * to a model by its documentType. The two theories validate single quiz and questionnaire question
 * models through ValidationMessage, which returns the only error or null.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.LegalDocuments;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.LegalDocuments.LegalDocumentSections.Questionnaire;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.LegalDocuments.LegalDocumentSections.Quiz;
using zalsaRel.SignInApp.WebApp.Application.Clients.Backend.Converters;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Logic;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections.Questionnaire;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections.Quiz;
using Xunit;

namespace SignInApp.Tests.LegalDocuments;

public class LegalDocumentTests
{
    /// <summary>
    /// The test expects these five sections to yield four models in the order Paragraph,
    /// Questionnaire, Quiz, Footer, so the first section, with text Head, gives no model. It also
    /// expects the second document to become a PDF model.
    /// </summary>
    private const string Documents = """
        { "documents": [
          { "documentType": 0, "header": "Rules", "documentSections": [
            { "sectionType": 0, "text": "Head" },
            { "sectionType": 1, "text": "Para" },
            { "sectionType": 3, "questions": [ { "id": 1, "text": "Q1", "type": 1, "canLeaveUnchecked": true } ] },
            { "sectionType": 4, "questions": [ { "id": 2, "questionType": 1, "answers": [ { "id": 3, "text": "A", "correctAnswer": "Y" } ] } ] },
            { "sectionType": 2, "text": "Foot" } ] },
          { "documentType": 1, "fileUrl": "doc.pdf" } ] }
        """;

    [Fact]
    public void Sections_AreReadByType_IntoSectionModels()
    {
        // Web defaults read the camelCase keys without case sensitivity, and the converter is what
        // turns each sectionType into its section DTO.
        var options = new JsonSerializerOptions(JsonSerializerDefaults.Web) { Converters = { new LegalDocumentSectionsConverter() } };
        var dto = JsonSerializer.Deserialize<LegalDocumentsDto>(Documents, options);

        var models = LegalDocumentSectionConverter.ToModels(dto);

        var sectional = Assert.IsType<SectionalLegalDocumentModel>(models[0]);
        Assert.Equal("Rules", sectional.Header);
        Assert.Equal(new[] { typeof(ParagraphSectionModel), typeof(QuestionnaireSectionModel), typeof(QuizSectionModel), typeof(FooterSectionModel) },
            sectional.DocumentSections.Select(x => x.GetType()));
        Assert.Equal(("Para", "Foot"), (((ParagraphSectionModel)sectional.DocumentSections[0]).Text, ((FooterSectionModel)sectional.DocumentSections[3]).Text));
        var question = ((QuestionnaireSectionModel)sectional.DocumentSections[1]).Questions.Single();
        // A question type of 1 in the JSON is expected to map to YesNo, and canLeaveUnchecked is
        // expected to carry through.
        Assert.Equal((1, "Q1", QuestionnaireQuestionType.YesNo, true), (question.Id, question.Text, question.Type, question.CanLeaveUnchecked));
        var quiz = ((QuizSectionModel)sectional.DocumentSections[2]).Questions.Single();
        Assert.Equal((QuizQuestionType.MultipleChoice, 3, "Y"), (quiz.QuestionType, quiz.Answers.Single().Id, quiz.Answers.Single().CorrectAnswer));
        Assert.Equal("doc.pdf", Assert.IsType<PdfLegalDocumentModel>(models[1]).FileUrl);
    }

    private static string ValidationMessage(object model)
    {
        var results = new List<ValidationResult>();
        Validator.TryValidateObject(model, new ValidationContext(model), results, true);
        // SingleOrDefault throws if a model yields more than one error, so each case must break at
        // most one rule.
        return results.SingleOrDefault()?.ErrorMessage;
    }

    // Answers and correct values are comma lists; an empty entry is null.
    [Theory]
    [InlineData(QuizQuestionType.SingleChoice, ",", "Y,N", "validation_AnswerRequired")]
    [InlineData(QuizQuestionType.SingleChoice, "Y,N", "Y,N", null)]
    [InlineData(QuizQuestionType.SingleChoice, "N,Y", "Y,N", "validation_WrongAnswer")]
    [InlineData(QuizQuestionType.SingleChoice, "N,Y", ",", null)]
    [InlineData(QuizQuestionType.MultipleChoice, "Y,", "Y,N", null)]
    [InlineData(QuizQuestionType.MultipleChoice, "Y,Y", "Y,N", "validation_WrongAnswer")]
    public void QuizAnswers_MustBeGiven_AndCorrectWhenCorrectValuesExist(QuizQuestionType type, string answers, string correct, string message)
    {
        // Split turns "Y," into ["Y", null], and Zip pairs answers with correct values by
        // position.
        static string[] Split(string list) => list.Split(',').Select(x => x == "" ? null : x).ToArray();
        var question = new QuizQuestionModel { QuestionType = type };
        foreach (var (answer, correctAnswer) in Split(answers).Zip(Split(correct)))
        {
            question.Answers.Add(new QuizAnswerModel { Answer = answer, CorrectAnswer = correctAnswer });
        }

        // Per the rows, a single-choice question with no answer is required, and a wrong answer
        // fails only where correct values exist (N,Y against all-null passes). In multiple choice,
        // Y,Y against Y,N fails, while Y plus a null answer passes.
        Assert.Equal(message, ValidationMessage(question));
    }

    [Theory]
    [InlineData(QuestionnaireQuestionType.Checkbox, false, false, false, "validation_AnswerRequired")]
    [InlineData(QuestionnaireQuestionType.Checkbox, true, false, false, null)]
    [InlineData(QuestionnaireQuestionType.Checkbox, false, false, true, null)]
    [InlineData(QuestionnaireQuestionType.YesNo, false, false, true, "validation_AnswerRequired")]
    [InlineData(QuestionnaireQuestionType.YesNo, true, true, false, null)]
    [InlineData(QuestionnaireQuestionType.YesNo, false, true, false, "validation_WrongAnswer")]
    [InlineData(QuestionnaireQuestionType.YesNo, false, true, true, null)]
    public void QuestionnaireAnswers_MustBeCheckedOrYes_UnlessMayBeLeft(QuestionnaireQuestionType type, bool isChecked, bool isDirty, bool canLeaveUnchecked, string message)
    {
        // Per the rows, a checkbox must be checked unless CanLeaveUnchecked is set. A YesNo
        // question is required until IsDirty, even when it may be left unchecked, and once
        // answered it must be checked unless CanLeaveUnchecked is set.
        var question = new QuestionnaireQuestionModel { Type = type, IsChecked = isChecked, IsDirty = isDirty, CanLeaveUnchecked = canLeaveUnchecked };

        Assert.Equal(message, ValidationMessage(question));
    }
}
