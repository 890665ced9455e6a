/*
 * Builds a bUnit context for client pages that talks to the server program hosted in memory, with
 * its outbox and upload folders pointed at fresh temp directories. The constructor starts the
 * host, optionally signs in through its /connect endpoints to get an access token, then registers
 * authorization, a provider that hands out that token, and HttpClients whose transport is the
 * in-memory host. API requests pass through BaseAddressAuthorizationMessageHandler, which asks the
 * provider for the token. Disposal stops the host before the temp folders are deleted.
 */
using Bunit;
using ElneNor.Client.Services.Authentication;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using System.Net.Http.Json;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Telerik.Blazor.Components;

// The pages keep the signed-in user and the server's Help/About answer in static AppConstants.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ElneNor.Client.Tests;

/// <summary>
/// A bUnit context joined as Program.cs joins the client, against the server stand-in run in memory:
/// the user is signed in through the stand-in's sign-in service, and every API call carries that token.
/// </summary>
public abstract class PageTestBase : BunitContext
{
    protected readonly WebApplicationFactory<global::Program> Server;
    /// <summary>
    /// Each instance makes its own directories, so one test's outbox or uploads never holds another
    /// test's files.
    /// </summary>
    protected readonly string Outbox = Directory.CreateTempSubdirectory("elnenor-outbox").FullName;
    protected readonly string Uploads = Directory.CreateTempSubdirectory("elnenor-uploads").FullName;

    protected PageTestBase(bool bIsSignedIn = true)
    {
        Server = new WebApplicationFactory<global::Program>().WithWebHostBuilder(b =>
        {
            b.UseSetting("OutboxPath", Outbox);
            b.UseSetting("UploadsPath", Uploads);
        });
        // Reading Server starts the host; the handler lambdas below capture this TestServer.
        var oTestServer = Server.Server;
        // Signed-out tests get an empty token, which TokenProvider turns into RequiresRedirect.
        var sToken = bIsSignedIn ? SignIn().GetAwaiter().GetResult() : "";
        DefaultWaitTimeout = TimeSpan.FromSeconds(10);
        JSInterop.Mode = JSRuntimeMode.Loose;
        var oAuthorization = AddAuthorization();
        if (bIsSignedIn)
        {
            oAuthorization.SetAuthorized("Pat Example");
        }
        else
        {
            Services.AddOidcAuthentication(o => o.ProviderOptions.ResponseType = "code");
            // Registered after AddAuthorization, so resolving a single AuthenticationStateProvider
            // yields this OIDC one.
            Services.AddScoped<AuthenticationStateProvider, RemoteAuthenticationService<RemoteAuthenticationState, RemoteUserAccount, OidcProviderOptions>>();
        }
        Services.AddSingleton<IAccessTokenProvider>(new TokenProvider(sToken));
        Services.AddTransient<BaseAddressAuthorizationMessageHandler>();
        // The base address shares the redirect URI's host, so the authorization handler attaches
        // the token to these requests.
        Services.AddHttpClient("ElneNor.ServerAPI", client => client.BaseAddress = new Uri("http://localhost/"))
            .AddHttpMessageHandler<BaseAddressAuthorizationMessageHandler>()
            .ConfigurePrimaryHttpMessageHandler(() => oTestServer.CreateHandler());
        // Pages that inject a plain HttpClient get the named, token-carrying client.
        Services.AddScoped(sp => sp.GetRequiredService<IHttpClientFactory>().CreateClient("ElneNor.ServerAPI"));
        Services.AddTelerikBlazor();
        // Uploads reach the in-memory host too, but this client has no token handler.
        Services.AddHttpClient(TelerikUpload.HttpClientName).ConfigurePrimaryHttpMessageHandler(() => oTestServer.CreateHandler());
    }

    /// <summary>The authorization code flow with PKCE, as the client's auth script runs it.</summary>
    private async Task<string> SignIn()
    {
        // Redirects are not followed so the authorize response's Location, which carries the code,
        // can be read.
        var oClient = Server.CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });
        // 32 random bytes give 64 hex characters, within the 43 to 128 PKCE allows.
        var sVerifier = Convert.ToHexString(RandomNumberGenerator.GetBytes(32));
        // Base64url of the 32-byte hash: 44 characters less the one '=' pad leaves 43.
        var sChallenge = Convert.ToBase64String(SHA256.HashData(Encoding.ASCII.GetBytes(sVerifier))).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        const string sRedirect = "http://localhost/authentication/login-callback";
        var oAuthorize = await oClient.GetAsync("/connect/authorize?response_type=code&client_id=elnenor-client&scope=openid%20profile&state=s" +
            "&redirect_uri=" + Uri.EscapeDataString(sRedirect) + "&code_challenge=" + sChallenge + "&code_challenge_method=S256");
        // A missing redirect makes Location null and throws here.
        var sCode = System.Web.HttpUtility.ParseQueryString(oAuthorize.Headers.Location!.Query)["code"];
        // The redirect URI and verifier must match the authorize request, or the code exchange
        // fails.
        var oToken = await oClient.PostAsync("/connect/token", new FormUrlEncodedContent(new Dictionary<string, string>
        {
            ["grant_type"] = "authorization_code", ["code"] = sCode!, ["client_id"] = "elnenor-client",
            ["redirect_uri"] = sRedirect, ["code_verifier"] = sVerifier,
        }));
        return (await oToken.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("access_token").GetString()!;
    }

    /// <summary>What the page said to the user through alert().</summary>
    protected List<string> Alerts => JSInterop.Invocations["alert"].Select(i => (string)i.Arguments[0]!).ToList();

    protected string[] OutboxFiles => Directory.GetFiles(Outbox);

    protected override void Dispose(bool disposing)
    {
        // The host goes first so nothing is still writing into the folders when they are deleted.
        Server.Dispose();
        base.Dispose(disposing);
        Directory.Delete(Outbox, true);
        Directory.Delete(Uploads, true);
    }

    private sealed class TokenProvider(string sToken) : IAccessTokenProvider
    {
        public ValueTask<AccessTokenResult> RequestAccessToken() => RequestAccessToken(new AccessTokenRequestOptions());

        /// <summary>
        /// The one-hour expiry keeps the token from reading as expired during a test.
        /// </summary>
        public ValueTask<AccessTokenResult> RequestAccessToken(AccessTokenRequestOptions options) =>
            ValueTask.FromResult(new AccessTokenResult(sToken == "" ? AccessTokenResultStatus.RequiresRedirect : AccessTokenResultStatus.Success,
                new AccessToken { Value = sToken, Expires = DateTimeOffset.Now.AddHours(1) }, "authentication/login", null));
    }
}
