/*
 * Converts configuration field records into the form models the screens edit, and turns edited
 * models back into strings. ToModel chooses a model class by field type, marks required fields
 * with an asterisk and flags general visitor fields. GetValue writes dates as yyyy-MM-dd and times
 * as HH:mm in the invariant culture.
 */
using System;
using System.Globalization;
using zalsaRel.SignInApp.WebApp.Application.Extensions;
using zalsaRel.SignInApp.WebApp.Pages.Screens.Shared.DataFields.Models;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.SiteConfiguration.Personalization;
using DataFieldType = zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.SiteConfiguration.Personalization.DataFieldType;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.Shared.DataFields.Logic;

public static class DataFieldConverter
{
    /// <summary>
    /// Only text and email copy IsReadonly and only text copies Regex, so the other models keep
    /// those at their defaults. An unrecognised type returns null.
    /// </summary>
    public static DataFieldModel? ToModel(DataFieldDto dataFieldDto)
    {
        return dataFieldDto.Type switch
        {
            DataFieldType.Text => new TextFieldModel(dataFieldDto.FieldId, dataFieldDto.ScreenId,
                dataFieldDto.LabelText, dataFieldDto.ApplicableVisitorTypes)
            {
                Asterisk = GetAdditionalDisplayData(dataFieldDto),
                IsRequired = dataFieldDto.IsRequired,
                IsReadonly = dataFieldDto.IsReadonly,
                Regex = dataFieldDto.Regex,
                Value = dataFieldDto.Value,
                IsGeneralInformation = IsGeneralDataField(dataFieldDto.FieldId)
            },
            DataFieldType.Dropdown => new DropdownFieldModel(dataFieldDto.FieldId, dataFieldDto.ScreenId,
                dataFieldDto.LabelText, dataFieldDto.ApplicableVisitorTypes, dataFieldDto.Values)
            {
                Asterisk = GetAdditionalDisplayData(dataFieldDto),
                IsRequired = dataFieldDto.IsRequired,
                Value = dataFieldDto.Value,
                IsGeneralInformation = IsGeneralDataField(dataFieldDto.FieldId)
            },
            DataFieldType.Date => new DateTimeFieldModel(dataFieldDto.FieldId, dataFieldDto.ScreenId,
                dataFieldDto.LabelText, dataFieldDto.ApplicableVisitorTypes)
            {
                Asterisk = GetAdditionalDisplayData(dataFieldDto),
                IsRequired = dataFieldDto.IsRequired,
                Value = ParseDateTime(dataFieldDto.Value),
                IsGeneralInformation = IsGeneralDataField(dataFieldDto.FieldId)
            },
            DataFieldType.Time => new TimePickerFieldModel(dataFieldDto.FieldId, dataFieldDto.ScreenId,
                dataFieldDto.LabelText, dataFieldDto.ApplicableVisitorTypes)
            {
                Asterisk = GetAdditionalDisplayData(dataFieldDto),
                IsRequired = dataFieldDto.IsRequired,
                Value = ParseTimeValue(dataFieldDto.Value),
                IsGeneralInformation = IsGeneralDataField(dataFieldDto.FieldId)
            },
            DataFieldType.Email => new EmailFieldModel(dataFieldDto.FieldId, dataFieldDto.ScreenId,
                dataFieldDto.LabelText, dataFieldDto.ApplicableVisitorTypes)
            {
                Asterisk = GetAdditionalDisplayData(dataFieldDto),
                IsRequired = dataFieldDto.IsRequired,
                IsReadonly = dataFieldDto.IsReadonly,
                Value = dataFieldDto.Value,
                IsGeneralInformation = IsGeneralDataField(dataFieldDto.FieldId)
            },
            _ => null
        };
    }

    public static string? GetValue(DataFieldModel field)
    {
        return field switch
        {
            DateTimeFieldModel dateTimeFieldModel => dateTimeFieldModel.Value?.ToString("yyyy-MM-dd",
                CultureInfo.InvariantCulture),
            DropdownFieldModel dropdownFieldModel => string.IsNullOrEmpty(dropdownFieldModel.Value?.Trim('\u200B'))
                ? null
                : dropdownFieldModel.Value,
            EmailFieldModel emailFieldModel => emailFieldModel.Value,
            TextFieldModel textFieldModel => textFieldModel.Value,
            TimePickerFieldModel timePickerFieldModel => timePickerFieldModel.Value?.ToString("HH:mm",
                CultureInfo.InvariantCulture),
            _ => null
        };
    }

    /// <summary>
    /// True only for these five field ids; the result becomes the model's general-information flag.
    /// </summary>
    public static bool IsGeneralDataField(string field) =>
        field.OneOf("VisitorName", "CompanyName", "EmailAddress", "FirstName", "LastName");

    /// <summary>
    /// Uses the current culture, so the same text can parse differently across cultures. Null or
    /// unparseable text gives null instead of throwing.
    /// </summary>
    private static DateTime? ParseDateTime(string? value) => value is not null && DateTime.TryParse(value, out var res)
        ? res
        : default(DateTime?);

    /// <summary>
    /// The format is exact, so "09:30" parses with the current date attached, while "09:30:00"
    /// gives null.
    /// </summary>
    private static DateTime? ParseTimeValue(string? value) => string.IsNullOrEmpty(value) ? null :
        DateTime.TryParseExact(value, "HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out var dateTime)
            ? dateTime
            : null;

    private static string? GetAdditionalDisplayData(DataFieldDto dataFieldDto) =>
        dataFieldDto.IsRequired ? "*" : null;
}
