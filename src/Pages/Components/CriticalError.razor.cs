/*
 * Blazor component base that takes a message identifier from its parent through a bound parameter.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;

namespace zalsaRel.SignInApp.WebApp.Pages.Components;
public class CriticalErrorBase : ComponentBase
{
    [Parameter]
    public string MessageId { get; set; }
}
