/*
 * Gives a form field a CSS state class driven by validation. When the cascaded EditContext
 * changes, OnParametersSet moves the validation-state handler from the old context to the new one,
 * and Dispose detaches it from the last one. On each validation-state change the handler sets
 * CssClass to "invalid-field" if the context holds messages for the model's Value property,
 * otherwise to "valid-field" if the model is dirty and has a value, otherwise to empty, and then
 * re-renders. OnClick passes an element id to the injected scroll service.
 */
using zalsaRel.SignInApp.WebApp.Application.Services.Scroll;
using zalsaRel.SignInApp.WebApp.Pages.Screens.Shared.DataFields.Models;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.Shared.DataFields;

public class DataFieldBase : ComponentBase, IDisposable
{
    private EditContext _previousEditContext;
    private const string PropertyName = "Value";

    [Inject] private IScrollService Scroll { get; set; }
    [CascadingParameter] private EditContext EditContext { get; set; }

    [Parameter] public DataFieldModel Model { get; set; }

    public string CssClass { get; set; }

    protected override void OnParametersSet()
    {
        if (EditContext is null)
            return;

        // Comparing with the last seen context keeps exactly one subscription; without the
        // unsubscribe, a replaced context would keep calling this component.
        if (EditContext != _previousEditContext)
        {
            UpdateContextListeners(_previousEditContext, isSubscribe: false);
            UpdateContextListeners(EditContext, isSubscribe: true);
            _previousEditContext = EditContext;
        }
    }

    public void Dispose()
    {
        UpdateContextListeners(_previousEditContext, isSubscribe: false);
    }

    protected void OnClick(string id)
    {
        Scroll.ToElementById(id);
    }

    private void OnValidationStateChanged(object sender, ValidationStateChangedEventArgs e)
    {
        CssClass = string.Empty;

        if (HasError())
            CssClass = "invalid-field";
        else if (IsDirtyAndHasValue())
            CssClass = "valid-field";

        StateHasChanged();
    }

    private bool HasError()
    {
        if (EditContext is null)
            return false;

        var fieldIdentifier = GetFieldIdentifier();
        return EditContext.GetValidationMessages(fieldIdentifier).Any();
    }

    private bool IsDirtyAndHasValue()
    {
        return Model.IsDirty && Model.HasValue;
    }

    private void UpdateContextListeners(EditContext context, bool isSubscribe)
    {
        if (context is null)
            return;

        if (isSubscribe)
        {
            context.OnValidationStateChanged += OnValidationStateChanged;
        }
        else
        {
            context.OnValidationStateChanged -= OnValidationStateChanged;
        }
    }

    private FieldIdentifier GetFieldIdentifier()
    {
        // Messages are looked up by the model object plus the literal "Value", which matches the
        // identifiers the field components here pass to NotifyFieldChanged.
        return new FieldIdentifier(Model, PropertyName);
    }
}
