/*
 * Starts the WebAssembly client: it mounts the root components, gives every injected HttpClient
 * the app's own base address and the signed-in user's access token, and signs users in through
 * OpenID Connect with the authorization code flow. It also registers the Telerik components before
 * it builds and runs the host.
 */
using ElneNor.Client.Services.Authentication;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace ElneNor.Client
{
    public class Program
    {
        public static async Task Main(string[] args)
        {
            var builder = WebAssemblyHostBuilder.CreateDefault(args);
            builder.RootComponents.Add<App>("#app");
            builder.RootComponents.Add<HeadOutlet>("head::after");

            builder.Services.AddHttpClient("ElneNor.ServerAPI", client => client.BaseAddress = new Uri(builder.HostEnvironment.BaseAddress))
                .AddHttpMessageHandler<BaseAddressAuthorizationMessageHandler>();
            // Pages that inject HttpClient, such as ServicePageBase, get this named client, so
            // their API calls carry the token.
            builder.Services.AddScoped(sp => sp.GetRequiredService<IHttpClientFactory>().CreateClient("ElneNor.ServerAPI"));

            builder.Services.AddOidcAuthentication(options =>
            {
                builder.Configuration.Bind("Local", options.ProviderOptions);
                options.ProviderOptions.ResponseType = "code";
            }).AddAccountClaimsPrincipalFactory<IssAccountClaimsPrincipalFactory>();

            builder.Services.AddTelerikBlazor();

            await builder.Build().RunAsync();
        }
    }
}
