/*
 * Checks the main layout through bUnit: drawer navigation with its selected-item class and
 * breadcrumb, and the Help/About panel filled from the client's signed-in user and the server's
 * answer or from the error when that call fails. Two signed-out tests cover the failed server call
 * and the sign-in redirect App makes for a page opened without a session.
 */
using Bunit;
using ElneNor.Client.Services.Authentication;
using ElneNor.Client.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication.Internal;
using Microsoft.Extensions.DependencyInjection;
using System.Text.Json;
using Xunit;

namespace ElneNor.Client.Tests;

public class LayoutTests : PageTestBase
{
    /// <summary>
    /// A fixed text body lets the test see where the layout places the page content.
    /// </summary>
    private IRenderedComponent<MainLayout> RenderLayout() =>
        Render<MainLayout>(p => p.Add(l => l.Body, (RenderFragment)(b => b.AddContent(0, "the page"))));

    [Fact]
    public async Task Drawer_selection_navigates_and_follows_in_class_and_breadcrumb()
    {
        var cut = RenderLayout();
        // At the starting address the breadcrumb reads Notification.
        Assert.Equal("Notification", cut.Find(".iss-breadcrumb").TextContent);

        await cut.Find("header button").ClickAsync(new());
        await cut.FindAll(".k-drawer-items li").Single(li => li.TextContent == "Dashboard").ClickAsync(new());

        Assert.Equal("http://localhost/dashboard", Services.GetRequiredService<NavigationManager>().Uri);
        Assert.Equal("Dashboard", cut.Find(".iss-breadcrumb").TextContent);
        // The chosen item's label takes text-info and the other labels have no class.
        Assert.Equal("text-info", cut.FindAll(".k-drawer-items li span").Single(s => s.TextContent == "Dashboard").ClassName);
        Assert.Equal("", cut.FindAll(".k-drawer-items li span").Single(s => s.TextContent == "Notification").ClassName);
        Assert.Contains("the page", cut.Find(".k-drawer-content").TextContent);
    }

    [Fact]
    public async Task Help_about_shows_client_version_server_answer_and_both_users()
    {
        var oAccount = new RemoteUserAccount { AdditionalProperties = new Dictionary<string, object> { ["name"] = "Pat Example", ["preferred_username"] = "pat.example@example.com" } };
        // The client-user lines of the panel are expected to come from this call, as no other step
        // in the test supplies those names on the client side.
        await new IssAccountClaimsPrincipalFactory(new TokenProviderAccessor(Services)).CreateUserAsync(oAccount,
            new RemoteAuthenticationUserOptions { AuthenticationType = "oidc", NameClaim = "name" });
        var cut = RenderLayout();

        await cut.Find(".iss-btn-help-about").ClickAsync(new());

        var sPanel = cut.Find(".iss-help-about").TextContent;
        Assert.Contains("Application Version: ", sPanel);
        Assert.Contains("Connection Name: ElneNorDb", sPanel);
        // The connection string is shown without its password part.
        Assert.Contains("Server=localhost;Database=ElneNor;", sPanel);
        Assert.DoesNotContain("Password", sPanel);
        Assert.Contains("Running in Test Mode: Yes", sPanel);
        Assert.Contains("Client User: Pat Example", sPanel);
        Assert.Contains("Server User: Pat Example", sPanel);
        Assert.Contains("Principal Client User: pat.example@example.com", sPanel);
        Assert.Contains("Principal Server User: pat.example@example.com", sPanel);

        // A second click on the same button closes the panel.
        await cut.Find(".iss-btn-help-about").ClickAsync(new());
        Assert.Empty(cut.FindAll(".iss-help-about"));
    }

    /// <summary>
    /// Hands the factory the token provider from the test's service collection.
    /// </summary>
    private sealed class TokenProviderAccessor(IServiceProvider services) : IAccessTokenProviderAccessor
    {
        public IAccessTokenProvider TokenProvider => services.GetRequiredService<IAccessTokenProvider>();
    }
}

public class LayoutSignedOutTests() : PageTestBase(bIsSignedIn: false)
{
    [Fact]
    public async Task Help_about_shows_the_failure_text_when_the_server_call_fails()
    {
        // An empty body is enough, since only the panel is checked.
        var cut = Render<MainLayout>(p => p.Add(l => l.Body, (RenderFragment)(b => { })));

        await cut.Find(".iss-btn-help-about").ClickAsync(new());

        var sPanel = cut.Find(".iss-help-about").TextContent;
        Assert.Contains("Exception - ", sPanel);
        Assert.Contains("Occurred retrieving the Application About Information", sPanel);
    }

    [Fact]
    public void A_signed_out_user_opening_a_page_is_sent_to_the_sign_in()
    {
        // Answers the sign-in interop call with a redirect status so the sign-in flow stops there.
        var oSignIn = JSInterop.Setup<RemoteAuthenticationResult<RemoteAuthenticationState>>("AuthenticationService.signIn", _ => true)
            .SetResult(new() { Status = RemoteAuthenticationStatus.Redirect });

        Render<App>();

        // The login address is resolved against the base address, and the return address passed to
        // sign-in is the page the user opened, the root.
        Assert.StartsWith("http://localhost/authentication/login", Services.GetRequiredService<NavigationManager>().Uri);
        Assert.Contains("\"returnUrl\":\"http://localhost/\"", JsonSerializer.Serialize(oSignIn.Invocations.Single().Arguments[0]));
    }
}
