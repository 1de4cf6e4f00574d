/*
 * Turns the backend's JSON for a legal document section into the matching concrete section DTO,
 * and writes one back. Read buffers the whole object so it can find the discriminator before
 * choosing the target type, then deserializes that same element again with the caller's options.
 */
using System;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.LegalDocuments.LegalDocumentSections;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.LegalDocuments.LegalDocumentSections.Questionnaire;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.LegalDocuments.LegalDocumentSections.Quiz;

namespace zalsaRel.SignInApp.WebApp.Application.Clients.Backend.Converters
{
    /// <summary>
    /// Reads each document section into its concrete DTO by the "sectionType" discriminator (an enum
    /// number), and writes a section as its runtime type.
    /// </summary>
    public class LegalDocumentSectionsConverter : JsonConverter<ILegalDocumentSectionDto>
    {
        public override ILegalDocumentSectionDto Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // Parsing the value takes the whole object off the reader, as Read must. If the object
            // has no sectionType property, First throws InvalidOperationException, not
            // JsonException.
            using var document = JsonDocument.ParseValue(ref reader);
            // Web defaults match names case-insensitively, so the discriminator is found the same way.
            var sectionType = (LegalDocumentSectionType)document.RootElement.EnumerateObject()
                .First(x => string.Equals(x.Name, nameof(ILegalDocumentSectionDto.SectionType), StringComparison.OrdinalIgnoreCase))
                .Value.GetInt32();

            // A number outside the five listed cases, such as 99, is cast without a check and then
            // throws JsonException here.
            var sectionClass = sectionType switch
            {
                LegalDocumentSectionType.Header => typeof(HeaderSectionDto),
                LegalDocumentSectionType.Paragraph => typeof(ParagraphSectionDto),
                LegalDocumentSectionType.Footer => typeof(FooterSectionDto),
                LegalDocumentSectionType.Questionnaire => typeof(QuestionnaireSectionDto),
                LegalDocumentSectionType.Quiz => typeof(QuizSectionDto),
                _ => throw new JsonException($"Unknown legal document section type {sectionType}.")
            };

            // The concrete type is requested, not the interface, so the serializer does not pick
            // this converter again for it.
            return (ILegalDocumentSectionDto)document.RootElement.Deserialize(sectionClass, options);
        }

        public override void Write(Utf8JsonWriter writer, ILegalDocumentSectionDto value, JsonSerializerOptions options)
        {
            // Passing the runtime type keeps this converter from being chosen again and writes
            // every property of the concrete class.
            JsonSerializer.Serialize(writer, value, value.GetType(), options);
        }
    }
}
