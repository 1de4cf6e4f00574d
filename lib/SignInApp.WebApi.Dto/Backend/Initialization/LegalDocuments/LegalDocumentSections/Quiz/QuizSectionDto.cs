using System.Collections.Generic;

namespace zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.LegalDocuments.LegalDocumentSections.Quiz;

public class QuizSectionDto : ILegalDocumentSectionDto
{
    public LegalDocumentSectionType SectionType => LegalDocumentSectionType.Quiz;
    public IEnumerable<QuizQuestionDto> Questions { get; set; }
}

public class QuizQuestionDto
{
    public int Id { get; set; }
    public string Text { get; set; }
    public QuizQuestionType QuestionType { get; set; }
    public IEnumerable<QuizAnswerDto> Answers { get; set; }
}

/// <summary>
/// "Y" marks the option as chosen (Answer) or as correct (CorrectAnswer), "N" as not; a quiz
/// whose answers all have an empty CorrectAnswer accepts any choice.
/// </summary>
public class QuizAnswerDto
{
    public int Id { get; set; }
    public string Text { get; set; }
    public string Answer { get; set; }
    public string CorrectAnswer { get; set; }
}

public enum QuizQuestionType
{
    SingleChoice,
    MultipleChoice
}
