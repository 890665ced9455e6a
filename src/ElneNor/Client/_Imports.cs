/*
 * Gathers the namespaces shared by the client's components, covering authorization, forms,
 * routing, HTTP, JSON, JS interop and the Telerik UI library.
 */
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Microsoft.AspNetCore.Components.WebAssembly.Http;
using Microsoft.JSInterop;
using System.Net.Http;
using System.Net.Http.Json;
using ElneNor.Client;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using ElneNor.Client.Shared;
using Telerik.Blazor.Components;
using Telerik.SvgIcons;
using Telerik.Blazor;
using System.Security.Cryptography;
using System.Text.Json;
namespace ElneNor.Client
{
    /// <summary>
    /// Renders nothing: its BuildRenderTree is empty, so the class only carries the using
    /// directives above.
    /// </summary>
    public class _Imports : ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
        }
    }
}
