/*
 * Partial code-behind that extends AdditionalInfoStepBase with an IStringLocalizer supplied by
 * dependency injection.
 */
using System.Net.Http.Json;
using zalsaRel.SignInApp.WebApp.Pages.Screens.Shared.DataFields.Models;
using Microsoft.Extensions.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.AdditionalInfo;

public partial class AdditionalInfoStep : AdditionalInfoStepBase
{
    /// <summary>
    /// Blazor fills private [Inject] properties too, and creating the component fails if no
    /// IStringLocalizer is registered.
    /// </summary>
    [Inject]
    private IStringLocalizer L10N { get; set; }
}
