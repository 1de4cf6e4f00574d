/*
 * Backs a dropdown field. Each time parameters are set and the model has options, it rebuilds the
 * option list and marks as selected the option whose key equals the model's value. A change stores
 * the chosen key, marks the model dirty and notifies the EditContext for Value.
 */
using zalsaRel.SignInApp.WebApp.Pages.Screens.Shared.DataFields.Models;
using zalsaRel.SignInApp.WebApp.Shared.Components;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.Shared.DataFields;

public class DropdownDataFieldBase : ComponentBase
{
    [CascadingParameter]
    private EditContext EditContext { get; set; }
    [Parameter]
    public DropdownFieldModel Model { get; set; }
    [Parameter]
    public string CssClass { get; set; }
    protected List<SelectComponentOptionModel> Items { get; set; }

    protected override void OnParametersSet()
    {
        if (Model?.Values is not null && Model.Values.Any())
        {
            // An empty value defaults to the first option's key, so a fresh field with options {A,
            // B} starts on A.
            if (string.IsNullOrEmpty(Model.Value))
                Model.Value = Model.Values.ElementAt(0).Key;

            Items = Model.Values.Select(x => new SelectComponentOptionModel()
            {
                Key = x.Key,
                Value = x.Value,
                IsSelected = x.Key == Model.Value
            }).ToList();
        }
    }

    protected void OnChange(string value)
    {
        Model.Value = value;
        Model.IsDirty = true;
        EditContext.NotifyFieldChanged(new FieldIdentifier(Model, "Value"));
    }
}
