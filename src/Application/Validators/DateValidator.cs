using FluentValidation;

namespace zalsaRel.SignInApp.WebApp.Application.Validators
{
    /// <summary>
    /// Validates one date or time; any set value counts, so only the required rule applies.
    /// </summary>
    public class DateValidator : AbstractValidator<ValidationValue<DateTime?>>
    {
        public DateValidator(bool required)
        {
            if (required)
            {
                RuleFor(x => x.Value)
                    .NotNull()
                    .WithMessage("model_validation_field_required_error_message");
            }
        }
    }
}
