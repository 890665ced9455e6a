/*
 * Lets the user pick a service, load its current distribution list into a grid and export it. An
 * export button sets its flag, and OnBeforeExportCsv uses that flag and the service's
 * separate-text-list setting to filter rows and drop the text column. GetFileNameCsv names the
 * file, and OnAfterExportCsv clears both flags.
 */
using ElneNor.Shared.Models;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telerik.Blazor.Components;

namespace QuameNex.Pages
{
    /// <summary>
    /// The Dashboard: a service's distribution list in a grid, exported as email CSV, text CSV or Excel.
    /// </summary>
    public class DashboardBase : ServicePageBase
    {
        public int? iSelectedServiceId { get; set; }
        public List<WebBulkRecipient> GridDataDlCurrent { get; set; } = new List<WebBulkRecipient>();
        public IEnumerable<WebBulkRecipient> oLiGridSelectedDlCurrent { get; set; } = new List<WebBulkRecipient>();
        public bool IsRetrievingDistListCurrent { get; set; }
        public bool IsExportingEmailDistListCsv { get; set; }
        public bool IsExportingTextDistListCsv { get; set; }

        /// <summary>
        /// Loading needs a selected service and no load in progress.
        /// </summary>
        public bool IsLoadSubscribersEnabled => SelectedWebService is not null && !IsRetrievingDistListCurrent;

        protected override IEnumerable<WebBulkRecipient> DistListShown => GridDataDlCurrent;

        public void OnServiceChange(object value)
        {
            // The service comes from iSelectedServiceId. The grid and its selection are emptied so
            // no rows of the previous service remain.
            SelectedWebService = UserServiceRequest.LiWebServices.FirstOrDefault(s => s.ServiceId == iSelectedServiceId);
            GridDataDlCurrent = new List<WebBulkRecipient>();
            oLiGridSelectedDlCurrent = new List<WebBulkRecipient>();
        }

        public async Task BtnGetCurrentDistList()
        {
            IsRetrievingDistListCurrent = true;
            GridDataDlCurrent = await GetDistributionList(SelectedWebService.ServiceId);
            IsRetrievingDistListCurrent = false;
        }

        public void BtnExportEmailCsv(GridCommandEventArgs args)
        {
            IsExportingEmailDistListCsv = true;
        }

        public void BtnExportTextCsv(GridCommandEventArgs args)
        {
            IsExportingTextDistListCsv = true;
        }

        public string GetFileNameCsv()
        {
            // For example, FileNameExcelDistList Subscribers with a text export gives
            // Subscribers-Text; with no service selected, an email export gives -Email.
            return (SelectedWebService?.FileNameExcelDistList ?? "") + (IsExportingTextDistListCsv ? "-Text" : "-Email");
        }

        /// <summary>
        /// Keeps the rows of the list being exported (email: the non-text recipients when the service keeps a
        /// separate text list, else all; text: the text numbers) and drops the "Text List?" column.
        /// </summary>
        public void OnBeforeExportCsv(GridBeforeCsvExportEventArgs args)
        {
            var liRows = args.Data.Cast<WebBulkRecipient>();
            if (IsExportingTextDistListCsv)
            {
                liRows = liRows.Where(r => r.IsTextNumber);
            }
            else if (SelectedWebService?.IsSocketLabsUsingSeparateTextDistList == true)
            {
                liRows = liRows.Where(r => !r.IsTextNumber);
            }
            // Materializing with ToList makes the filter run once, before the grid writes the
            // rows.
            args.Data = liRows.ToList();
            args.Columns = args.Columns.Where(c => c.Field != nameof(WebBulkRecipient.IsTextNumber)).ToList();
        }

        public void OnAfterExportCsv(GridAfterCsvExportEventArgs args)
        {
            // Both flags are cleared, so the next export is an email export unless its text button
            // sets the text flag again.
            IsExportingEmailDistListCsv = false;
            IsExportingTextDistListCsv = false;
        }
    }
}
