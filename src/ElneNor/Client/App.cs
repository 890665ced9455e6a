/*
 * Sets up the client's root component tree: authentication state is shared with every descendant,
 * the router matches the current address to a page in this assembly, and each matched page is
 * rendered inside MainLayout only when the user is authorized. Users who are not signed in are
 * sent to the login redirect, while signed-in users lacking permission see an alert. Unmatched
 * addresses get a "Not found" title and a message in the same layout.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Reflection;
using ElneNor.Client.Shared;

namespace ElneNor.Client
{
    public class App : ComponentBase
    {
        /// <summary>
        /// The integer passed with each frame is its fixed sequence number, which the renderer uses
        /// to diff frames between renders, so each number must stay constant for its position and
        /// never be computed at run time.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // Wrapping the router makes the authentication state a cascading value, which
            // AuthorizeRouteView and the NotAuthorized context below depend on.
            __builder.OpenComponent<CascadingAuthenticationState>(0);
            __builder.AddAttribute(1, "ChildContent", (RenderFragment)((__builder2) => {
                __builder2.OpenComponent<Router>(2);
                // The router finds routable components by scanning the assembly that contains App,
                // so pages must live in this assembly to be matched.
                __builder2.AddAttribute(3, "AppAssembly", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Assembly>(typeof(App).Assembly));
                __builder2.AddAttribute(4, "Found", (RenderFragment<RouteData>)((routeData) => (__builder3) => {
                    __builder3.OpenComponent<AuthorizeRouteView>(5);
                    __builder3.AddAttribute(6, "RouteData", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<RouteData>(routeData));
                    __builder3.AddAttribute(7, "DefaultLayout", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Type>(typeof(ElneNor.Client.Shared.MainLayout)));
                    __builder3.AddAttribute(8, "NotAuthorized", (RenderFragment<AuthenticationState>)((context) => (__builder4) => {
                        // Comparing with "!= true" also treats a null Identity as not signed in,
                        // so only a confirmed authenticated user reaches the alert branch.
                        if (context.User.Identity?.IsAuthenticated != true)
                        {
                            __builder4.OpenComponent<ElneNor.Client.Shared.RedirectToLogin>(9);
                            __builder4.CloseComponent();
                        }
                        else
                        {
                            __builder4.AddMarkupContent(10, "<p role=\"alert\">You are not authorized to access this resource.</p>");
                        }
                    }
                    ));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(11, "\r\n            ");
                    // After each navigation, focus moves to the first h1 element of the new page.
                    __builder3.OpenComponent<FocusOnNavigate>(12);
                    __builder3.AddAttribute(13, "RouteData", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<RouteData>(routeData));
                    __builder3.AddAttribute(14, "Selector", "h1");
                    __builder3.CloseComponent();
                }
                ));
                // The NotFound fragment sets its own page title and wraps the message in
                // MainLayout through LayoutView, because no route data exists to apply the default
                // layout.
                __builder2.AddAttribute(15, "NotFound", (RenderFragment)((__builder3) => {
                    __builder3.OpenComponent<PageTitle>(16);
                    __builder3.AddAttribute(17, "ChildContent", (RenderFragment)((__builder4) => {
                        __builder4.AddContent(18, "Not found");
                    }
                    ));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(19, "\r\n            ");
                    __builder3.OpenComponent<LayoutView>(20);
                    __builder3.AddAttribute(21, "Layout", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Type>(typeof(ElneNor.Client.Shared.MainLayout)));
                    __builder3.AddAttribute(22, "ChildContent", (RenderFragment)((__builder4) => {
                        __builder4.AddMarkupContent(23, "<p role=\"alert\">Sorry, there\'s nothing at this address.</p>");
                    }
                    ));
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
        }
    }
}
