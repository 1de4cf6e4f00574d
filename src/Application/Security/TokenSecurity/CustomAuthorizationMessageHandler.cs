/*
 * Configures an HTTP message handler that attaches access tokens to requests under the WebApi base
 * URL read from configuration, asking for the listed scopes.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Configuration;

namespace zalsaRel.SignInApp.WebApp.Application.Security.TokenSecurity
{
    public class CustomAuthorizationMessageHandler : AuthorizationMessageHandler
    {
        public CustomAuthorizationMessageHandler(IAccessTokenProvider provider, NavigationManager navigationManager, IConfiguration configuration)
           : base(provider, navigationManager)
        {
            var apiResourceBaseUrl = configuration.GetSection("ApiResourceBaseUrls:WebApi").Value;

            // Requests to other URLs pass through without a token; when no token can be obtained
            // for a matching URL, the base handler throws AccessTokenNotAvailableException.
            ConfigureHandler(
              authorizedUrls: new[] { apiResourceBaseUrl },
              scopes: new[] { "workforce-api", string.Empty }
                );
        }
    }
}
