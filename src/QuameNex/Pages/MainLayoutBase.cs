/*
 * Backs the main layout with a drawer of navigable pages, a breadcrumb trail and a Help/About
 * panel. On initialization the drawer item whose Url matches the current relative path is
 * selected, and the breadcrumbs are built from it. Selecting an item navigates to it, rebuilds the
 * visible drawer list so the selected item's children appear or disappear, and updates the
 * breadcrumbs from SelectedItem, the state these methods share. The Help/About button toggles a
 * panel, and each opening fetches server information into the shared AppConstants.ServerHelpAbout,
 * whose fields are then copied into display properties.
 */
using ElneNor.Shared.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using System.Net.Http.Json;
using Telerik.Blazor.Components;
using Telerik.SvgIcons;
using ElneNor.Client.Services.Authentication;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace QuameNex.Pages
{
    public class MainLayoutBase : LayoutComponentBase
    {
        [Inject]
        protected HttpClient oHttpClient { get; set; }

        [Inject] 
        protected NavigationManager navigationManager { get; set; }

        [Inject]
        protected AuthenticationStateProvider oAuthStateProvider { get; set; }

        /// <summary>
        /// The display properties below start as empty strings and are filled only when the
        /// Help/About panel is opened.
        /// </summary>
        protected bool IsAboutVisible { get; set; }
        public bool IsHelpAboutVisible { get; set; }
        public bool IsConnectionNameValid { get; set; }
        public bool IsConnectionStringFromAppConfig { get; set; }
        public bool IsAppRunningInTestMode { get; set; }
        public string AppVersionClient { get; set; } = "";
        public string AppVersionServer { get; set; } = "";
        public string IssWebServerVersion { get; set; } = "";
        public string sConnectStringName { get; set; } = "";
        public string ConnectStringDisplay { get; set; } = "";
        public string ClientUserDisplay { get; set; } = "";
        public string ServerUserDisplay { get; set; } = "";
        public string PrincipalUserClientDisplay { get; set; } = "";
        public string PrincipalUserServerDisplay { get; set; } = "";
        public string RetrievedDate { get; set; } = "";

        protected bool DocsExpanded { get; set; }
        protected string? Docs { get; set; }
        protected bool DrawerExpanded { get; set; }
        protected DrawerItem? SelectedItem { get; set; }
        /// <summary>
        /// Stays null until GetBreadcrumbList or GetSelectedItemText runs with a level-0
        /// SelectedItem, so a first selection above level 0 finds no list to add to.
        /// </summary>
        protected List<BreadcrumbItem> breadcrumbItems { get; set; }

        /// <summary>
        /// List of navigable pages
        /// </summary>
        protected List<DrawerItem> NavigablePages { get; set; } = new List<DrawerItem>()
        {
            new DrawerItem { Text = "Notification", Url = "/", Icon = SvgIcon.Envelop },
            new DrawerItem { Text = "Dashboard", Url = "dashboard", Icon = SvgIcon.Grid },
        };

        /// <summary>
        /// Reference to the TelerikDrawer component
        /// </summary>
        protected TelerikDrawer<DrawerItem> DrawerRef { get; set; }

        /// <summary>
        /// Called by the framework for component initialization.
        /// </summary>
        protected override void OnInitialized()
        {
            // The match ignores case, and GetCurrentPage returns "/" for the root, which is how
            // the Notification item is selected when the app opens at its base address.
            var oMatch = NavigablePages.Where(p => p.Url.ToLowerInvariant() == GetCurrentPage().ToLowerInvariant()).FirstOrDefault();
            if (oMatch != null)
            {
                SelectedItem = oMatch;
            } // if (oMatch != null...
            // Breadcrumbs are built only when a match set SelectedItem; otherwise they stay unset.
            GetBreadcrumbList();
            base.OnInitialized();
        }

        public void OnItemSelect(DrawerItem selectedItem)
        {
            SelectedItem = selectedItem;

            // Each selection of the same item flips its Expanded flag, so a second click on an
            // expanded item collapses it.
            selectedItem.Expanded = !selectedItem.Expanded;

            List<DrawerItem> lstNavPages = new List<DrawerItem>();
            // Navigation happens before the drawer list is rebuilt, so the route change does not
            // wait on the list update.
            NavigateToPage(selectedItem);
            // Only items at or above the selected item's level are kept, and the selected item's
            // children are inserted right after it when it is expanded. For example, selecting a
            // collapsed level-0 item with two children gives a list of all level-0 items with
            // those two children directly after the selected one; clicking it again collapses it
            // and the children drop out.
            foreach(DrawerItem i in NavigablePages.Where(x => x.Level <= selectedItem.Level))
            {
                lstNavPages.Add(i);
                if (ReferenceEquals(i,selectedItem) && selectedItem.Expanded && (i.Children?.Any() ?? false))
                {
                    foreach(DrawerItem j in i.Children)
                    {
                        lstNavPages.Add(j);
                    }
                }
                // Every other item is collapsed unless it is the selected item's parent, which
                // keeps the branch leading to the selection open.
                if (!ReferenceEquals(i, selectedItem))
                {
                    if (!(i.Children?.Contains(selectedItem) ?? false))
                    {
                        i.Expanded = false;
                    }
                }
            }
            // Assigning a new list replaces NavigablePages instead of changing it in place.
            NavigablePages = lstNavPages;
            GetBreadcrumbList();
        }

        /// <summary>
        /// Navigate to the chosen page
        /// </summary>
        /// <param name="item"></param>
        public void NavigateToPage(DrawerItem item)
        {
            SelectedItem = item;
            navigationManager.NavigateTo(SelectedItem.Url, forceLoad: false, replace: false);
        } // public void NavigateToPage(DrawerItem item)

        public string GetCurrentPage()
        {
            // The query string is cut at the first "?" and the base address length is removed from
            // the front. For example, with a 20-character BaseUri and a Uri that is the base
            // followed by "dashboard?id=5", what is left is "dashboard"; when nothing but
            // whitespace is left, "/" is returned.
            var uriAbsolute = navigationManager.Uri.Split("?")[0];
            var uriBaseLength = System.Math.Min(navigationManager.Uri.Length, navigationManager.BaseUri.Length);
            var uriLocalRelative = uriAbsolute.Substring(uriBaseLength);
            if (!String.IsNullOrWhiteSpace(uriLocalRelative))
            {
                return uriLocalRelative;
            } // if (!String.IsNullOrWhiteSpace(uriLocalRelative))...
            return "/";
        } // public string GetCurrentPage()

        /// <summary>
        /// Get the CSS class for the selected item
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public string GetSelectedItemClass(DrawerItem item)
        {
            // An empty class is returned while nothing is selected, even for separators.
            if (SelectedItem == null)
            {
                return string.Empty;
            }
            if (item.Separator)
            {
                return "k-separator";
            } // if (item.Separator)...

            // comparing no case...
            if (SelectedItem.Text.ToLowerInvariant().Equals(item.Text.ToLowerInvariant()))
            {
                return "text-info";
            } // if (SelectedItem.Text.ToLowerInvariant().Equals(item.Text.ToLowerInvariant()))...
            return "";
        } // public string GetSelectedItemClass(DrawerItem item)

        public void GetBreadcrumbList()
        {
            if(SelectedItem != null)
            {
                // The trail is indexed by level: a level-0 selection starts a new list, and a
                // deeper one replaces the entry at its level before appending. For example, with
                // [Home, A] and a newly selected level-1 item B, the count 2 is greater than 1, so
                // A at index 1 is removed and B is added, giving [Home, B].
                if(SelectedItem.Level == 0)
                {
                    breadcrumbItems= new List<BreadcrumbItem>();
                }
                else if (SelectedItem.Level > 0 && breadcrumbItems.Count() > SelectedItem.Level)
                {
                    breadcrumbItems.RemoveAt(SelectedItem.Level);
                }

                BreadcrumbItem itemBreadrumb = new BreadcrumbItem()
                {
                    Text = SelectedItem.Text,
                    Url = SelectedItem.Url
                };
                breadcrumbItems.Add(itemBreadrumb);
            }
        }

        /// <summary>
        /// Besides returning the selected text, this changes breadcrumbItems by the same level
        /// rules as GetBreadcrumbList, but the added entry has no Url; each call appends another
        /// entry.
        /// </summary>
        protected string GetSelectedItemText()
        {
            string sReturn = "";

            if (SelectedItem != null)
            {
                if (SelectedItem.Level == 0)
                {
                    breadcrumbItems = new List<BreadcrumbItem>();
                }
                else if (SelectedItem.Level > 0 && breadcrumbItems.Count() > SelectedItem.Level)
                {
                    breadcrumbItems.RemoveAt(SelectedItem.Level);
                }

                BreadcrumbItem itemBreadrumb = new BreadcrumbItem()
                {
                    Text = SelectedItem.Text
                };
                breadcrumbItems.Add(itemBreadrumb);
                sReturn = SelectedItem.Text;
            }
            return sReturn;
        } // protected string GetSelectedItemText()


        private async Task LogoutClick()
        {
        }

        public class DrawerItem
        {
            public string Text { get; set; }
            public string Url { get; set; }
            public ISvgIcon Icon { get; set; }
            public bool Expanded { get; set; }
            public int Level { get; set; }
            public bool Separator { get; set; }
            public IEnumerable<DrawerItem>? Children { get; set; }
        }


        public class BreadcrumbItem
        {
            public string Text { get; set; }
            public string? Icon { get; set; }
            public string? Url { get; set; }
        }

        // -------------------------------------------------------------------------------------
        // Code for Help / About
        // -------------------------------------------------------------------------------------

        public async Task BtnHelpAbout()
        {
            // The button toggles the panel: when it is visible it is only hidden, and no server
            // call is made.
            if (IsHelpAboutVisible == true)
            {
                IsHelpAboutVisible = false;
            } // if (IsHelpAboutVisible == true)...
            else
            {

                //-- retrieve the client applciation version...
                var version = System.Reflection.Assembly
                    .GetExecutingAssembly()?
                    .GetName()
                    .Version;
                AppVersionClient = $"Application Version: {version}";

                //-- retrieve information about the Web Server...
                try
                {
                    if (oHttpClient != null)
                    {
                        // Every path through this block leaves ServerHelpAbout non-null: a null
                        // response, a missing HttpClient or an exception each store a placeholder
                        // whose AppDbConnectionNoPW carries the message that is shown as the
                        // connection text.
                        AppConstants.ServerHelpAbout = await oHttpClient.GetFromJsonAsync<IssHelpAbout>("/api/AppInfo/GetAppInfo/");
                        if (AppConstants.ServerHelpAbout == null)
                        {
                            AppConstants.ServerHelpAbout = new IssHelpAbout();
                            AppConstants.ServerHelpAbout.AppDbConnectionNoPW = "For some uknown reason the HTTP Client was unable to retrieve the Applciation Information from the Server.";
                        } // if (AppConstants.ServerHelpAbout == null)...
                    } // if(oHttpClient != null)
                    else
                    {
                        AppConstants.ServerHelpAbout = new IssHelpAbout();
                        AppConstants.ServerHelpAbout.AppDbConnectionNoPW = "Unable to Call the API to retrieve the Application Information. " +
                            "The HTTP Client was not available for loaing the QuameNex Page.";
                    }
                    // The retrieval time is stamped after the response or the fallback is stored,
                    // so it records when the panel was opened, not when the server produced the
                    // data.
                    AppConstants.ServerHelpAbout.RetrievedDts = DateTime.Now;
                } // try...
                catch (Exception e)
                {
                    AppConstants.ServerHelpAbout = new IssHelpAbout();
                    AppConstants.ServerHelpAbout.AppDbConnectionNoPW = "Exception - " + e.Message + " - Occurred retrieving the " +
                        "Application About Information . [QuameNex.Page.MainLayout.AboutWindow. Please report this issue to your systems support.]";
                    AppConstants.ServerHelpAbout.RetrievedDts = DateTime.Now;

                } // catch (Exception e)...

                // ----------------------------------------------------------------------
                // Display the HelpAbout Content...
                // ----------------------------------------------------------------------

                if (AppConstants.ServerHelpAbout != null)
                {
                    AppVersionServer = AppConstants.ServerHelpAbout.Version;
                    sConnectStringName = AppConstants.ServerHelpAbout.ConnectionName;
                    ConnectStringDisplay = AppConstants.ServerHelpAbout.AppDbConnectionNoPW;
                    IsConnectionNameValid = AppConstants.ServerHelpAbout.IsValidConnectionName;
                    IsConnectionStringFromAppConfig = AppConstants.ServerHelpAbout.IsAppConnectionStringFromAppConfig;
                    IsAppRunningInTestMode = AppConstants.ServerHelpAbout.IsAppRunningInTestMode;

                    // The user lines read AppConstants.ClientEmployee and the IssEmployee inside
                    // ServerHelpAbout.
                    this.ClientUserDisplay = "Client User: " + AppConstants.ClientEmployee.EmployeeUi;
                    this.ServerUserDisplay = "Server User: " + AppConstants.ServerHelpAbout.IssEmployee.EmployeeUi;
                    this.PrincipalUserClientDisplay = "Principal Client User: " + AppConstants.ClientEmployee.UserPrincipalNameClient;
                    this.PrincipalUserServerDisplay = "Principal Server User: " + AppConstants.ServerHelpAbout.IssEmployee.UserPrincipalNameServer;
                    // The custom format gives, for example, "03/07/2024 14:05.09", with a dot
                    // rather than a colon before the seconds.
                    this.RetrievedDate = AppConstants.ServerHelpAbout.RetrievedDts.ToString("MM/dd/yyyy HH:mm.ss");
                } // if(AppConstants.ServerHelpAbout != null)...

                // The panel is shown only after every display property has been filled, so it
                // never renders values that are partly updated.
                IsHelpAboutVisible = true;

                await Task.FromResult(true);
            } // if (IsHelpAboutVisible == true)...else...
        } // public async Task BtnHelpAbout()
    }
}
