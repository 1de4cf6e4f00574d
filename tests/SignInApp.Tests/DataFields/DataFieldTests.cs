/*
 * Runs each DataFieldDto through DataFieldConverter.ToModel, validates the resulting model with
 * DataAnnotations, and then reads the value back with GetValue, so one table checks both the
 * reported error and the returned value. Each row gives the type, required flag, regex, input, the
 * single expected error message (null for none) and the expected value.
 */
using System.ComponentModel.DataAnnotations;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.SiteConfiguration.Personalization;
using zalsaRel.SignInApp.WebApp.Pages.Screens.Shared.DataFields.Logic;
using Xunit;

namespace SignInApp.Tests.DataFields;

public class DataFieldTests
{
    private const string Required = "model_validation_field_required_error_message";

    /// <summary>
    /// The rows show that a required date or time that doesn't parse, such as 9:30, is reported as
    /// missing and read back as null. An empty text field skips its regex, and an empty required
    /// email reports Required rather than the email error.
    /// </summary>
    [Theory]
    [InlineData(DataFieldType.Text, false, "^[0-9]+$", "12a", "model_validation_field_invalid", "12a")]
    [InlineData(DataFieldType.Text, false, "^[0-9]+$", "", null, "")]
    [InlineData(DataFieldType.Text, true, null, null, Required, null)]
    [InlineData(DataFieldType.Email, false, null, "ann.example.com", "validation_error_email", "ann.example.com")]
    [InlineData(DataFieldType.Email, true, null, "ann@example.com", null, "ann@example.com")]
    [InlineData(DataFieldType.Email, true, null, "", Required, "")]
    [InlineData(DataFieldType.Date, true, null, "not a date", Required, null)]
    [InlineData(DataFieldType.Date, true, null, "2030-03-05", null, "2030-03-05")]
    [InlineData(DataFieldType.Time, true, null, "9:30", Required, null)]
    [InlineData(DataFieldType.Time, false, null, "09:30", null, "09:30")]
    [InlineData(DataFieldType.Dropdown, true, null, "\u200B", Required, null)]
    [InlineData(DataFieldType.Dropdown, true, null, "b", null, "b")]
    public void ConvertedFields_ValidateTheirValue_AndGiveItBack(DataFieldType type, bool required, string regex, string value, string message, string valueOut)
    {
        var model = DataFieldConverter.ToModel(new DataFieldDto
        {
            FieldId = "Field", Type = type, IsRequired = required, Regex = regex, Value = value,
            Values = new() { ["b"] = "B" }
        });

        var results = new List<ValidationResult>();
        // The final true makes the validator check every attribute on the model, not only
        // Required.
        Validator.TryValidateObject(model, new ValidationContext(model), results, true);

        Assert.Equal(message, results.SingleOrDefault()?.ErrorMessage);
        Assert.Equal(valueOut, DataFieldConverter.GetValue(model));
    }
}
