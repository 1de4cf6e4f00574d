/*
 * Blazor component base that receives a ContentPageScreen value from its parent through a bound
 * parameter.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Configuration;
using Microsoft.JSInterop;

namespace zalsaRel.SignInApp.WebApp.Pages.Components;
public class ScreenManagerBase : ComponentBase
{
    [Parameter]
    public ContentPageScreen CurrentScreen { get; set; }
}
