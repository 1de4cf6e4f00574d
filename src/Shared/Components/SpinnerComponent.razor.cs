using Microsoft.AspNetCore.Components;

namespace zalsaRel.SignInApp.WebApp.Shared.Components
{
    public partial class SpinnerComponent
    {
        [Parameter] public bool IsLoading { get; set; }

        /// <summary>
        /// Laid over the whole positioned parent instead of taking a place in the flow.
        /// </summary>
        [Parameter] public bool IsAbsolute { get; set; }
    }
}
