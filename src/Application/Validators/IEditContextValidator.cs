/*
 * Lets view models validate a form and read one field's messages.
 */
namespace zalsaRel.SignInApp.WebApp.Application.Validators
{
    public interface IEditContextValidator
    {
        bool Validate();

        IEnumerable<string> GetValidationMessages(FieldIdentifier fieldIdentifier);
    }
}
