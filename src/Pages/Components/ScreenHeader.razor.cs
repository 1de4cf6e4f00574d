/*
 * Blazor component base whose parent supplies the markup nested inside its tag as child content.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;

namespace zalsaRel.SignInApp.WebApp.Pages.Components;
public class ScreenHeaderBase : ComponentBase
{
    [Parameter]
    public RenderFragment ChildContent { get; set; }
}
