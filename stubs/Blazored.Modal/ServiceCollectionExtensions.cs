// Stand-in for the Blazored.Modal package (not served here): only the members this app calls.
using Blazored.Modal.Services;
using Microsoft.Extensions.DependencyInjection;

namespace Blazored.Modal;

public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Registers the modal service, and cascades it to every component so that it also reaches
    /// a [CascadingParameter] IModalService while the host is placed as a plain &lt;BlazoredModal /&gt;.
    /// </summary>
    public static IServiceCollection AddBlazoredModal(this IServiceCollection services)
    {
        services.AddScoped<IModalService, ModalService>();
        services.AddCascadingValue(sp => sp.GetRequiredService<IModalService>());
        return services;
    }
}
