namespace zalsaRel.SignInApp.WebApp.Application.Validators
{
    /// <summary>
    /// Validates through a form's EditContext. Without one, everything is valid and has no messages.
    /// </summary>
    public class EditContextValidator : IEditContextValidator
    {
        private readonly EditContext _editContext;

        public EditContextValidator(EditContext editContext)
        {
            _editContext = editContext;
        }

        public bool Validate() => _editContext?.Validate() ?? true;

        public IEnumerable<string> GetValidationMessages(FieldIdentifier fieldIdentifier) =>
            _editContext?.GetValidationMessages(fieldIdentifier) ?? Enumerable.Empty<string>();
    }
}
