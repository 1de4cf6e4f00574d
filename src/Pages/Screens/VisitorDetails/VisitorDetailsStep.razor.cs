/*
 * Renders the visitor details form: a header with a localized prompt, then an EditForm bound to
 * the inherited EditContext and validated with ObjectGraphDataAnnotationsValidator. Fields flagged
 * as general information are listed first under their own localized label. The
 * additional-information label and its fields appear only when at least one field is not general
 * information. The shared DataField component renders each field from its model, and the view
 * model's DataFields collection supplies every field.
 */
using zalsaRel.SignInApp.WebApp.Pages.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Localization;
using RenderTreeBuilder = Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.VisitorDetails
{
    public class VisitorDetailsStep : VisitorDetailsStepBase
    {
        [Inject]
        private IStringLocalizer L10N { get; set; }

        /// <summary>
        /// Builder sequence numbers belong to the call site, not to each item, so the DataField
        /// components repeated in a loop all share 17 or 23 and are matched by their order when the
        /// form re-renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<ScreenHeader>(0);
            __builder.AddAttribute(1, "ChildContent", (RenderFragment)(__builder2 =>
            {
                __builder2.OpenElement(2, "span");
                __builder2.AddAttribute(3, "b-pa8iypofxx");
                __builder2.AddContent(4, (string)L10N["visitor_sign_in_tell_about_yourself"]);
                __builder2.CloseElement();
            }));
            __builder.CloseComponent();
            __builder.AddMarkupContent(5, "\r\n\r\n");
            __builder.OpenElement(6, "div");
            __builder.AddAttribute(7, "b-pa8iypofxx");
            __builder.OpenComponent<EditForm>(8);
            // Binding an EditContext instead of a Model makes the form reuse a context that
            // already exists rather than build its own.
            __builder.AddAttribute(9, "EditContext", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EditContext>(EditContext));
            __builder.AddAttribute(10, "ChildContent", (RenderFragment<EditContext>)((context) => __builder2 =>
            {
                __builder2.OpenComponent<ObjectGraphDataAnnotationsValidator>(11);
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(12, "\r\n        ");
                __builder2.OpenElement(13, "div");
                __builder2.AddAttribute(14, "class", "data-fields-label");
                __builder2.AddAttribute(15, "b-pa8iypofxx");
                __builder2.AddContent(16, (string)L10N["visitor_details_general_information"]);
                __builder2.CloseElement();
                // The two loops split the fields on IsGeneralInformation, so each field renders
                // exactly once, in collection order within its group.
                foreach (var field in ViewModel.DataFields.Fields.Where(x => x.IsGeneralInformation))
                {
                    __builder2.OpenComponent<Shared.DataFields.DataField>(17);
                    __builder2.AddAttribute(18, "Model", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Shared.DataFields.Models.DataFieldModel>(field));
                    __builder2.CloseComponent();
                }
                // When every field is general information this block is skipped, so no empty
                // additional-information heading appears.
                if (ViewModel.DataFields.Fields.Any(field => field.IsGeneralInformation == false))
                {
                    __builder2.OpenElement(19, "div");
                    __builder2.AddAttribute(20, "class", "data-fields-label additional-info");
                    __builder2.AddAttribute(21, "b-pa8iypofxx");
                    __builder2.AddContent(22, (string)L10N["visitor_details_additional_information"]);
                    __builder2.CloseElement();
                    foreach (var field in ViewModel.DataFields.Fields.Where(x => !x.IsGeneralInformation))
                    {
                        __builder2.OpenComponent<Shared.DataFields.DataField>(23);
                        __builder2.AddAttribute(24, "Model", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Shared.DataFields.Models.DataFieldModel>(field));
                        __builder2.CloseComponent();
                    }
                }
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
        }
    }
}
