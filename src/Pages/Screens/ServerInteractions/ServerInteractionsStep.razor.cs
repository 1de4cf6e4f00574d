/*
 * A component that renders no markup of its own; its only work is the inherited initialization
 * that runs the server-interactions view model's Load.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.ServerInteractions;

public class ServerInteractionsStep : ServerInteractionsStepBase
{
    [Inject]
    private IStringLocalizer L10N { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
    }
}
