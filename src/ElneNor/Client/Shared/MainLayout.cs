/*
 * Renders the page frame by hand with a RenderTreeBuilder: a header with a menu button, the
 * breadcrumb links and a Help/About button, then an optional Help/About panel, then a push drawer
 * that lists NavigablePages and renders the current page Body in its content area. The menu button
 * toggles the drawer through DrawerRef, which the drawer's reference capture fills on render. The
 * drawer reports expansion and selection back through DrawerExpanded and OnItemSelect.
 * IsHelpAboutVisible decides whether the panel is built.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using QuameNex.Pages;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using Telerik.SvgIcons;

namespace ElneNor.Client.Shared
{
    /// <summary>
    /// The frame of every page: drawer of the navigable pages, breadcrumb, Help/About and the page itself.
    /// </summary>
    public class MainLayout : MainLayoutBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Everything is wrapped in TelerikRootComponent because Telerik components expect it
            // as an ancestor.
            builder.OpenComponent<TelerikRootComponent>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)RenderPage);
            builder.CloseComponent();
        }

        private void RenderPage(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "header");
            builder.AddAttribute(1, "class", "iss-header");
            builder.OpenComponent<TelerikButton>(2);
            builder.AddAttribute(3, "Icon", (object)SvgIcon.Menu);
            builder.AddAttribute(4, "Title", "Show or hide the menu");
            // The lambda reads DrawerRef at click time, after the reference capture below has set
            // it.
            builder.AddAttribute(5, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DrawerRef.ToggleAsync()));
            builder.CloseComponent();
            builder.OpenElement(6, "nav");
            builder.AddAttribute(7, "class", "iss-breadcrumb");
            // A null breadcrumb list renders an empty nav. The loop reuses sequence numbers 8 to
            // 10 for each link, as Blazor expects for one source location.
            foreach (var oCrumb in breadcrumbItems ?? new())
            {
                builder.OpenElement(8, "a");
                builder.AddAttribute(9, "href", oCrumb.Url);
                builder.AddContent(10, oCrumb.Text);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.OpenComponent<TelerikButton>(11);
            builder.AddAttribute(12, "Class", "iss-btn-help-about");
            builder.AddAttribute(13, "Icon", (object)SvgIcon.InfoCircle);
            builder.AddAttribute(14, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, BtnHelpAbout));
            builder.AddAttribute(15, "ChildContent", (RenderFragment)(b => b.AddContent(16, "Help/About")));
            builder.CloseComponent();
            builder.CloseElement();

            if (IsHelpAboutVisible)
            {
                builder.OpenElement(17, "div");
                builder.AddAttribute(18, "class", "iss-help-about");
                // Each line becomes its own paragraph. For example, an invalid connection name
                // shows as its name followed by (not valid).
                foreach (var sLine in new[]
                {
                    AppVersionClient,
                    "Server Version: " + AppVersionServer,
                    "Connection Name: " + sConnectStringName + (IsConnectionNameValid ? "" : " (not valid)"),
                    "Connection: " + ConnectStringDisplay,
                    "Connection String from App Config: " + (IsConnectionStringFromAppConfig ? "Yes" : "No"),
                    "Running in Test Mode: " + (IsAppRunningInTestMode ? "Yes" : "No"),
                    ClientUserDisplay,
                    ServerUserDisplay,
                    PrincipalUserClientDisplay,
                    PrincipalUserServerDisplay,
                    "Retrieved: " + RetrievedDate
                })
                {
                    builder.OpenElement(19, "p");
                    builder.AddContent(20, sLine);
                    builder.CloseElement();
                }
                builder.CloseElement();
            }

            builder.OpenComponent<TelerikDrawer<DrawerItem>>(21);
            builder.AddAttribute(22, "Data", NavigablePages);
            builder.AddAttribute(23, "Mode", DrawerMode.Push);
            builder.AddAttribute(24, "Expanded", DrawerExpanded);
            // Writing the new state back to DrawerExpanded keeps the binding two-way, so the next
            // render passes the drawer's own value.
            builder.AddAttribute(25, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, value => DrawerExpanded = value));
            builder.AddAttribute(26, "SelectedItem", SelectedItem);
            builder.AddAttribute(27, "SelectedItemChanged", EventCallback.Factory.Create<DrawerItem>(this, OnItemSelect));
            // The item template starts a new builder for each item and marks the selected one with
            // the class from GetSelectedItemClass.
            builder.AddAttribute(28, "ItemTemplate", (RenderFragment<DrawerItem>)(item => b =>
            {
                b.OpenElement(29, "span");
                b.AddAttribute(30, "class", GetSelectedItemClass(item));
                b.OpenComponent<TelerikSvgIcon>(31);
                b.AddAttribute(32, "Icon", item.Icon);
                b.CloseComponent();
                b.AddContent(33, item.Text);
                b.CloseElement();
            }));
            // Body, the current page, is rendered inside the drawer's content area, so Push mode
            // moves the page aside when the drawer opens.
            builder.AddAttribute(34, "DrawerContent", (RenderFragment)(b => b.AddContent(35, Body)));
            builder.AddComponentReferenceCapture(36, drawer => DrawerRef = (TelerikDrawer<DrawerItem>)drawer);
            builder.CloseComponent();
        }
    }
}
