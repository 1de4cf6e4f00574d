using System.ComponentModel.DataAnnotations;
using System.Text.Json;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.LegalDocuments;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.LegalDocuments.LegalDocumentSections.Questionnaire;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.LegalDocuments.LegalDocumentSections.Quiz;
using zalsaRel.SignInApp.WebApp.Application.Clients.Backend.Converters;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Logic;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections.Questionnaire;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models.LegalDocumentSections.Quiz;
using Xunit;
using static zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Logic.LegalDocumentApplicableFilters;

namespace SignInApp.Tests.LegalDocuments;

public class LegalDocumentTests
{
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
    public void Sections_AreReadAndWrittenByType_IntoSectionModels()
    {
        var options = new JsonSerializerOptions(JsonSerializerDefaults.Web) { Converters = { new LegalDocumentSectionsConverter() } };
        var read = JsonSerializer.Deserialize<LegalDocumentsDto>(Documents, options);
        var dto = JsonSerializer.Deserialize<LegalDocumentsDto>(JsonSerializer.Serialize(read, options), options);

        var models = LegalDocumentSectionConverter.ToModels(dto);

        var sectional = Assert.IsType<SectionalLegalDocumentModel>(models[0]);
        Assert.Equal("Rules", sectional.Header);
        Assert.Equal(new[] { typeof(ParagraphSectionModel), typeof(QuestionnaireSectionModel), typeof(QuizSectionModel), typeof(FooterSectionModel) },
            sectional.DocumentSections.Select(x => x.GetType()));
        Assert.Equal(("Para", "Foot"), (((ParagraphSectionModel)sectional.DocumentSections[0]).Text, ((FooterSectionModel)sectional.DocumentSections[3]).Text));
        var question = ((QuestionnaireSectionModel)sectional.DocumentSections[1]).Questions.Single();
        Assert.Equal((1, "Q1", QuestionnaireQuestionType.YesNo, true), (question.Id, question.Text, question.Type, question.CanLeaveUnchecked));
        var quiz = ((QuizSectionModel)sectional.DocumentSections[2]).Questions.Single();
        Assert.Equal((QuizQuestionType.MultipleChoice, 3, "Y"), (quiz.QuestionType, quiz.Answers.Single().Id, quiz.Answers.Single().CorrectAnswer));
        Assert.Equal("doc.pdf", Assert.IsType<PdfLegalDocumentModel>(models[1]).FileUrl);
    }

    private static SectionalLegalDocumentModel Sectional(Guid uid, bool isChecked, string answer) => new()
    {
        Uid = uid,
        DocumentSections =
        {
            new QuestionnaireSectionModel { Questions = { new() { Id = 1, Type = QuestionnaireQuestionType.Checkbox, IsChecked = isChecked } } },
            new QuizSectionModel
            {
                Questions = { new() { Id = 2, Answers = { new() { Id = 3, Answer = answer, CorrectAnswer = "Y" }, new() { Id = 4, CorrectAnswer = "N" } } } }
            }
        }
    };

    [Fact]
    public void Decisions_AreRecorded_AndAnswersRestored()
    {
        var (sectionalId, videoId, pdfId) = (Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());
        var visitor = new VisitorInfo();
        visitor.AddOrReplaceLegalDocument(Sectional(sectionalId, true, "Y"), DocumentStatus.AcceptedAndSigned);
        visitor.AddOrReplaceLegalDocument(new VideoLegalDocumentModel { Uid = videoId }, DocumentStatus.Accepted);
        visitor.AddOrReplaceLegalDocument(new PdfLegalDocumentModel { Uid = pdfId }, DocumentStatus.Declined);
        visitor.AddOrReplaceLegalDocument(new PdfLegalDocumentModel { Uid = pdfId }, DocumentStatus.Viewed);

        Assert.Equal(new[] { DocumentStatus.AcceptedAndSigned, DocumentStatus.Viewed, DocumentStatus.Viewed },
            visitor.DocumentsInformation.Select(x => x.Status));
        Assert.Equal(new[] { sectionalId, videoId, pdfId }, visitor.AcceptedDocuments.Select(x => x.Uid));
        var accepted = visitor.AcceptedDocuments[0];
        Assert.True(accepted.IsSigned);

        var restored = Sectional(sectionalId, false, null);
        LegalDocumentMapper.PopulateDocumentSections(restored.DocumentSections, accepted);

        var question = ((QuestionnaireSectionModel)restored.DocumentSections[0]).Questions.Single();
        Assert.Equal((true, true), (question.IsChecked, question.IsDirty));
        var answers = ((QuizSectionModel)restored.DocumentSections[1]).Questions.Single().Answers;
        Assert.Equal(new[] { "Y", "N" }, answers.Select(x => x.Answer));
    }

    [Fact]
    public void Filters_MatchFlowVisitorTypeLanguageAndIds()
    {
        var id = Guid.NewGuid();
        var document = new PdfLegalDocumentModel
        {
            Uid = id, FlowType = LegalDocumentFlowType.PreRegistration,
            ApplicableVisitorTypes = new[] { "Contractor" }, ApplicableLanguages = new[] { "fr-CA" }
        };

        Assert.Equal((true, false), (IsApplicableFlowType(document, "PreRegistration"), IsApplicableFlowType(document, "SignIn")));
        Assert.Equal((true, false), (IsApplicableVisitorType(document, "contractor"), IsApplicableVisitorType(document, "Visitor")));
        Assert.False(IsApplicableVisitorType(new PdfLegalDocumentModel(), "Visitor"));
        Assert.Equal((true, false), (IsApplicableLanguage(document, "FR-ca"), IsApplicableLanguage(document, "en")));
        Assert.True(IsApplicableLanguage(new PdfLegalDocumentModel(), "en"));
        Assert.Equal((true, false), (IsApplicableIdentifier(document, new Guid[0]), IsApplicableIdentifier(document, new[] { id })));
        Assert.Equal((true, false, true), (IsApplicableToSign(document, null), IsApplicableToSign(document, new Guid[0]), IsApplicableToSign(document, new[] { id })));
    }

    private static string ValidationMessage(object model)
    {
        var results = new List<ValidationResult>();
        Validator.TryValidateObject(model, new ValidationContext(model), results, true);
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
        static string[] Split(string list) => list.Split(',').Select(x => x == "" ? null : x).ToArray();
        var question = new QuizQuestionModel { QuestionType = type };
        foreach (var (answer, correctAnswer) in Split(answers).Zip(Split(correct)))
        {
            question.Answers.Add(new QuizAnswerModel { Answer = answer, CorrectAnswer = correctAnswer });
        }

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
        var question = new QuestionnaireQuestionModel { Type = type, IsChecked = isChecked, IsDirty = isDirty, CanLeaveUnchecked = canLeaveUnchecked };

        Assert.Equal(message, ValidationMessage(question));
    }
}
