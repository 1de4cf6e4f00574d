/*
 * Builds a FluentValidation validator for a wrapped string from two settings. A required value
 * gets not-empty and not-null rules, and a non-empty regex adds a pattern rule.
 */
using FluentValidation;
using System.Text.RegularExpressions;

namespace zalsaRel.SignInApp.WebApp.Application.Validators
{
    public class StringValidator : AbstractValidator<ValidationValue<string>>
    {
        public StringValidator(bool required, string regex)
        {
            if (required)
            {
                RuleFor(x => x.Value)
                    .NotEmpty()
                    .WithMessage("model_validation_field_required_error_message");
                RuleFor(x => x.Value)
                   .NotNull()
                    .WithMessage("model_validation_field_required_error_message");
            }

            if (!string.IsNullOrEmpty(regex))
            {
                RuleFor(x => x.Value)
                    .Matches(new Regex(regex))
                    .When(x=>!string.IsNullOrEmpty(x.Value))
                    .WithMessage("model_validation_field_invalid");
            }
        }
    }

    /// <summary>
    /// Wraps a single value so a validator can write rules against its Value property.
    /// </summary>
    public class ValidationValue<T>
    {
        public T Value { get; }

        public ValidationValue(T value)
        {
            Value = value;
        }
    }
}
