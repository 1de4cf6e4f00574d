using FluentValidation;

namespace zalsaRel.SignInApp.WebApp.Application.Validators
{
    /// <summary>
    /// Validates one e-mail address; the format is checked only on a non-empty value.
    /// </summary>
    public class EmailValidator : AbstractValidator<ValidationValue<string>>
    {
        public EmailValidator(bool required)
        {
            if (required)
            {
                RuleFor(x => x.Value)
                    .NotEmpty()
                    .WithMessage("model_validation_field_required_error_message");
            }

            RuleFor(x => x.Value)
                .EmailAddress()
                .When(x => !string.IsNullOrEmpty(x.Value))
                .WithMessage("validation_error_email");
        }
    }
}
