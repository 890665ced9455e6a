/*
 * Serves the "/authentication/{action}" route and hands the action segment to
 * RemoteAuthenticatorView, which runs the matching remote sign-in or sign-out step.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using System;

namespace ElneNor.Client.Pages
{
    [Route("/authentication/{action}")]
    public class Authentication : ComponentBase
    {
        [Parameter]
        public string? Action { get; set; }

        /// <inheritdoc />
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<RemoteAuthenticatorView>(0);
            // The route value bound to Action is passed through unchanged, so the view decides
            // which step to run.
            builder.AddAttribute(1, "Action", Action);
            builder.CloseComponent();
        }
    }
}
