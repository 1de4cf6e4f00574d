/*
 * Backs an email input. A change stores the value as a string, or null if there is none, marks the
 * model dirty and notifies the cascaded EditContext for Value so validation reruns.
 */
using zalsaRel.SignInApp.WebApp.Pages.Screens.Shared.DataFields.Models;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.Shared.DataFields;

public class EmailDataFieldBase : ComponentBase
{
    [CascadingParameter]
    private EditContext EditContext { get; set; }
    [Parameter]
    public EmailFieldModel Model { get; set; }
    [Parameter]
    public string CssClass { get; set; }

    protected void OnChange(ChangeEventArgs e)
    {
        Model.Value = e.Value?.ToString();
        Model.IsDirty = true;
        EditContext.NotifyFieldChanged(new FieldIdentifier(Model, "Value"));
    }
}
