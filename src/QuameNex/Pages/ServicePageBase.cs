/*
 * Base of the two service pages. On initialization it loads the user's services and trade symbols
 * through GetFromApi, which every API read here goes through. GetFromApi shows the loader while
 * waiting, treats No Content as null, and turns any failure into a browser alert and a null
 * result. Subclasses name the recipients their grid shows through DistListShown, from which
 * IsFriendlyNameVisible is computed.
 */
using ElneNor.Shared;
using ElneNor.Shared.Models;
using ElneNor.Shared.Models.UserData;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Telerik.Blazor.Components;
using Telerik.DataSource;

namespace QuameNex.Pages
{
    /// <summary>
    /// What the Notify Subscribers page and the Dashboard share: the user's services, the API calls,
    /// the messages to the user and the distribution list grid.
    /// </summary>
    public abstract class ServicePageBase : ComponentBase
    {
        [Inject]
        protected HttpClient oHttpClient { get; set; }

        [Inject]
        protected IJSRuntime JsRuntime { get; set; }

        public UserServiceRequest UserServiceRequest { get; set; } = new UserServiceRequest();
        public WebService SelectedWebService { get; set; }
        public bool IsLoaderVisible { get; set; }

        public int GridPageSizeDlCurrent { get; set; } = 10;
        public int GridCurrentPageDlCurrent { get; set; } = 1;
        public List<int?> GridPageSizeOptionsDlCurrent { get; set; } = new List<int?> { 10, 25, 50 };
        public int GridButtonCntDlCurrent { get; set; } = 5;
        protected TelerikGrid<WebBulkRecipient> GridDataDlCurrentRef { get; set; }

        /// <summary>The recipients the page's grid shows.</summary>
        protected abstract IEnumerable<WebBulkRecipient> DistListShown { get; }

        /// <summary>
        /// True only when some shown recipient has a non-blank friendly name; a null list gives
        /// false.
        /// </summary>
        public bool IsFriendlyNameVisible => DistListShown?.Any(r => !string.IsNullOrWhiteSpace(r.FriendlyName)) ?? false;

        protected override async Task OnInitializedAsync()
        {
            // A failed or empty answer still leaves an empty request, so the pages can enumerate
            // its lists.
            UserServiceRequest = await GetFromApi<UserServiceRequest>(ApiPaths.GetUserServiceRequest) ?? new UserServiceRequest();
        }

        /// <summary>Calls the API; null when it answers No Content or fails (the failure is shown to the user).</summary>
        protected async Task<T> GetFromApi<T>(string sPath)
        {
            IsLoaderVisible = true;
            try
            {
                var oResponse = await oHttpClient.GetAsync(sPath);
                // Any non-success status throws here and ends in the catch, so callers see it only
                // as a null result.
                oResponse.EnsureSuccessStatusCode();
                return oResponse.StatusCode == HttpStatusCode.NoContent ? default : await oResponse.Content.ReadFromJsonAsync<T>();
            }
            catch (Exception e)
            {
                await ShowMessage("Exception - " + e.Message + " - Occurred calling " + sPath + ". Please report this issue to your systems support.");
                return default;
            }
            finally
            {
                IsLoaderVisible = false;
            }
        }

        protected async Task<List<WebBulkRecipient>> GetDistributionList(int? iServiceId)
        {
            // A null service id yields the bare list path; a failed call gives an empty list
            // rather than null.
            return await GetFromApi<List<WebBulkRecipient>>(ApiPaths.GetDistributionList + iServiceId) ?? new List<WebBulkRecipient>();
        }

        protected async Task ShowMessage(string sMessage)
        {
            // Uses the browser's alert through JS interop, so the message appears as a modal
            // dialog.
            await JsRuntime.InvokeVoidAsync("alert", sMessage);
        }

        /// <summary>The distribution list is first sorted by Email.</summary>
        public void OnStateInitHandlerDistList(GridStateEventArgs<WebBulkRecipient> args)
        {
            args.GridState.SortDescriptors = new List<SortDescriptor>
            {
                new SortDescriptor { Member = nameof(WebBulkRecipient.Email), SortDirection = ListSortDirection.Ascending }
            };
        }
    }
}
