/*
 * Renders the final step screen from the view model's loading flag and flow. While loading it
 * shows only a spinner. Once loading ends, the two sign-up flows show the pre-registration
 * component and every other flow shows the sign-in component.
 */
using zalsaRel.SignInApp.WebApi.Dto.Constants;
using zalsaRel.SignInApp.WebApp.Pages.Screens.Final.Components.PreRegistration;
using zalsaRel.SignInApp.WebApp.Pages.Screens.Final.Components.SignIn;
using zalsaRel.SignInApp.WebApp.Shared.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.Final
{
    public class FinalStep : FinalStepBase
    {
        [Inject] private IStringLocalizer L10N { get; set; } = default!;

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            if (ViewModel.IsLoading)
            {
                // Each branch has its own fixed sequence number, 0 to 3, so the render diff can
                // match components between renders.
                __builder.OpenComponent<SpinnerComponent>(0);
                __builder.AddAttribute(1, "IsLoading", ViewModel.IsLoading);
                __builder.CloseComponent();
            }
            else
            {
                switch (ViewModel.Flow)
                {
                    // SignUpQr and SignUpSms share the pre-registration view, while SignOut and
                    // all remaining flow types fall through to the sign-in component.
                    case FlowType.SignUpQr:
                    case FlowType.SignUpSms:
                        __builder.OpenComponent<PreRegistrationComponent>(2);
                        __builder.CloseComponent();
                        break;
                    default:
                        __builder.OpenComponent<SignInComponent>(3);
                        __builder.CloseComponent();
                        break;
                }
            }
        }
    }
}
