/*
 * Reuses the visitor details screen logic for the additional-info screen; in this class only the
 * reported screen id differs.
 */
using Microsoft.Extensions.Localization;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;
using zalsaRel.SignInApp.WebApp.Application.Services.Scroll;
using zalsaRel.SignInApp.WebApp.Pages.Screens.VisitorDetails;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.AdditionalInfo;

/// <summary>
/// The visitor details logic over the data fields configured for the additional-info screen.
/// </summary>
public class AdditionalInfoStepViewModel : VisitorDetailsStepViewModel
{
    protected override string ScreenId => "Screen_AdditionalInfo";

    /// <summary>
    /// Takes the same services as the base and passes them on unchanged.
    /// </summary>
    public AdditionalInfoStepViewModel(IContentPageNavigation navigation, IContentPageState state, IScrollService scroll, IStringLocalizer localizer)
        : base(navigation, state, scroll, localizer)
    {
    }
}
