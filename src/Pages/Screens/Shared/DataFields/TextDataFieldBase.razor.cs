/*
 * Backs a text input. A change stores the value as a string, marks the model dirty and notifies
 * the EditContext for Value. OnClick calls the page script function scrollToElementId with an
 * element id and awaits its boolean result.
 */
using zalsaRel.SignInApp.WebApp.Pages.Screens.Shared.DataFields.Models;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.Shared.DataFields;

public class TextDataFieldBase : ComponentBase
{
    [Inject] private IJSRuntime JsRuntime { get; set; }
    [CascadingParameter] private EditContext EditContext { get; set; }
    [Parameter] public TextFieldModel Model { get; set; }
    [Parameter] public string CssClass { get; set; } = string.Empty;

    protected void OnChange(ChangeEventArgs e)
    {
        Model.Value = e.Value?.ToString();
        Model.IsDirty = true;
        EditContext.NotifyFieldChanged(new FieldIdentifier(Model, "Value"));
    }

    protected async Task OnClick(string id)
    {
        await JsRuntime.InvokeAsync<bool>("scrollToElementId", id);
    }
}
