/*
 * Validates a field model's Value by reading the model instance from the validation context
 * instead of the value passed in. It picks a string, email or date validator for each model type
 * and hands it the required flag, plus the regex for text. Dropdown values have zero-width spaces
 * trimmed before the check.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using zalsaRel.SignInApp.WebApp.Application.Validators;
using zalsaRel.SignInApp.WebApp.Pages.Screens.Shared.DataFields.Models;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.Shared.DataFields.Validations;

public class DataFieldValidationAttribute : ValidationAttribute
{
    protected override ValidationResult IsValid(object value, ValidationContext? validationContext)
    {
        // Without an instance, or for a model type not listed below, the value passes.
        if (validationContext?.ObjectInstance is null)
            return ValidationResult.Success;

        var validationResult = validationContext.ObjectInstance switch
        {
            TextFieldModel text => new StringValidator(text.IsRequired, text.Regex).Validate(
                new ValidationValue<string>(text.Value)),
            EmailFieldModel email => new EmailValidator(email.IsRequired).Validate(
                new ValidationValue<string>(email.Value)),
            DropdownFieldModel dropdown => new StringValidator(dropdown.IsRequired, null).Validate(
                new ValidationValue<string?>(dropdown.Value?.Trim('\u200B'))),
            DateTimeFieldModel dateTime => new DateValidator(dateTime.IsRequired).Validate(
                new ValidationValue<DateTime?>(dateTime.Value)),

            TimePickerFieldModel time => new DateValidator(time.IsRequired).Validate(
                new ValidationValue<DateTime?>(time.Value)),
            _ => null,
        };

        // On failure only the first error is reported, attached to the member being validated.
        return validationResult is null or { IsValid: true }
            ? ValidationResult.Success
            : new ValidationResult($"{validationResult.Errors.FirstOrDefault()}", new[] { validationContext.MemberName });
    }
}
