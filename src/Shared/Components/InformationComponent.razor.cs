using System.Threading.Tasks;
using Blazored.Modal;
using Blazored.Modal.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace zalsaRel.SignInApp.WebApp.Shared.Components
{
    /// <summary>
    /// Shows its own Title, since the modal's header is hidden for it. Both texts come localized.
    /// </summary>
    public partial class InformationComponent
    {
        [CascadingParameter] private BlazoredModalInstance ModalInstance { get; set; }

        [Inject] private IStringLocalizer L10N { get; set; }

        [Parameter] public string Title { get; set; }

        [Parameter] public string Text { get; set; }

        private Task OnOk() => ModalInstance.CloseAsync(ModalResult.Ok(null));
    }
}
