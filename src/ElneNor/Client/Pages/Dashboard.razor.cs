/*
 * Builds the authorized /dashboard page by hand with RenderTreeBuilder instead of Razor markup,
 * using state fields and handlers inherited from DashboardBase. The user picks a service in a
 * filterable multi-column combo box bound two-way to iSelectedServiceId, then presses a button
 * wired to BtnGetCurrentDistList. Page and button spinners follow IsLoaderVisible and
 * IsRetrievingDistListCurrent. Once SelectedWebService is non-null, a paged, sortable Telerik grid
 * shows GridDataDlCurrent. Its toolbar offers CSV exports of the email list and, for some
 * services, the text list, plus an Excel export of every row. The grid's child fragments live in
 * private helper methods whose sequence numbers fill the gaps left in the grid's own attribute
 * numbering.
 */
using ElneNor.Shared;
using ElneNor.Shared.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;
using Telerik.Blazor.Components;
using Telerik.DataSource;
using System.Linq;
using Telerik.Blazor;
using ElneNor.Shared.Models.UserData;
using QuameNex.Pages;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.SvgIcons;

namespace ElneNor.Client.Pages
{
    [Authorize]
    [Route("/dashboard")]
    public class Dashboard : DashboardBase
    {
        /// <summary>
        /// Sequence numbers are literal constants so the renderer can match frames between renders.
        /// Every Open call must be paired with the matching Close in the same builder, and
        /// attributes must be added before any child content of the open element or component.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // PageTitle sets the browser tab text. Its content is a separate fragment, which is
            // why it has its own inner sequence number.
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Advisory Alert")));
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\r\n\r\n");

            // The page-wide spinner renders on every pass and shows or hides only through
            // IsLoaderVisible, so the surrounding markup keeps the same frames either way.
            builder.OpenComponent<TelerikLoader>(4);
            builder.AddAttribute(5, "Visible", IsLoaderVisible);
            builder.AddAttribute(6, "Size", "lg");
            builder.AddAttribute(7, "ThemeColor", "tertiary");
            builder.AddAttribute(8, "Type", LoaderType.ConvergingSpinner);
            builder.CloseComponent();
            builder.AddMarkupContent(9, "\r\n");

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "container-fluid p-md-2 iss-form-api-no-border");

            // Service selection row
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "row w-100 pt-md-1 pb-md-2 px-md-1");

            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "col-md-6 iss-form-col-align-start");
            builder.AddMarkupContent(16, "<p class=\"iss-form-field-label\"><label for=\"AmServiceId\">Iss Service*:</label></p>\r\n            ");
            // The combo box items are WebService objects and the bound value is the nullable
            // ServiceId. The null value shows the placeholder, and ShowClearButton is off, so the
            // user cannot clear a choice once it is made.
            builder.OpenComponent<TelerikMultiColumnComboBox<WebService, int?>>(17);
            builder.AddAttribute(18, "Data", UserServiceRequest.LiWebServices);
            builder.AddAttribute(19, "Placeholder", "<Select the Service for the alert>");
            builder.AddAttribute(20, "ValueField", "ServiceId");
            builder.AddAttribute(21, "TextField", "ServiceName");
            builder.AddAttribute(22, "Id", "AmMcbServiceId");
            builder.AddAttribute(23, "Width", "100%");
            builder.AddAttribute(24, "Filterable", true);
            builder.AddAttribute(25, "ShowClearButton", false);
            builder.AddAttribute(26, "FilterOperator", StringFilterOperator.Contains);
            // OnChange fires when the user commits a choice, not on every keystroke of the filter.
            // This lets OnServiceChange react once per selection while ValueChanged keeps the
            // field in step.
            builder.AddAttribute(27, "OnChange", EventCallback.Factory.Create<object>(this, OnServiceChange));
            // Value, ValueChanged and ValueExpression together form the same two-way binding that
            // @bind-Value would generate. ValueExpression tells the component which field it is
            // bound to.
            builder.AddAttribute(28, "Value", iSelectedServiceId);
            builder.AddAttribute(29, "ValueChanged", EventCallback.Factory.Create<int?>(this, value => iSelectedServiceId = value));
            builder.AddAttribute(30, "ValueExpression", (Expression<Func<int?>>)(() => iSelectedServiceId));
            // The column definitions use sequence numbers 32 to 45, so the next frame in this
            // method resumes at 46.
            builder.AddAttribute(31, "MultiColumnComboBoxColumns", (RenderFragment)RenderServiceColumns);
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(46, "\r\n        ");

            builder.OpenElement(47, "div");
            builder.AddAttribute(48, "class", "col-md-2 iss-form-col-align-start-center-btn");
            // The button is disabled whenever IsLoadSubscribersEnabled is false. Its content is
            // rebuilt on each render, so the label and inline spinner switch as soon as
            // IsRetrievingDistListCurrent changes and the page re-renders.
            builder.OpenComponent<TelerikButton>(49);
            builder.AddAttribute(50, "Class", "iss-btn-0");
            builder.AddAttribute(51, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, BtnGetCurrentDistList));
            builder.AddAttribute(52, "Enabled", IsLoadSubscribersEnabled);
            builder.AddAttribute(53, "ChildContent", (RenderFragment)(button =>
            {
                button.OpenComponent<TelerikLoader>(54);
                button.AddAttribute(55, "Visible", IsRetrievingDistListCurrent);
                button.AddAttribute(56, "ThemeColor", "light");
                button.CloseComponent();
                button.AddMarkupContent(57, "\r\n                ");
                button.AddContent(58, IsRetrievingDistListCurrent ? "Loading Distribution List..." : " Load Distribution List");
            }));
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();

            // Distribution list row
            if (SelectedWebService is not null)
            {
                // Everything in this block reads SelectedWebService, and the grid toolbar
                // dereferences it without its own check, so the grid must stay inside this guard.
                builder.OpenElement(59, "div");
                builder.AddAttribute(60, "class", "row w-100 pt-md-1 pb-md-2 px-md-1");

                builder.OpenElement(61, "div");
                builder.AddAttribute(62, "class", "col-md-12 iss-form-col-align-start");
                builder.AddMarkupContent(63, "<span class=\"iss-form-section-label-w100\">Subscriber Distribution List</span>\r\n                ");

                // Rows are WebBulkRecipient items and are read-only (EditMode None). Filtering,
                // multi-column sorting, paging and scrolling are done by the grid over the whole
                // GridDataDlCurrent list.
                builder.OpenComponent<TelerikGrid<WebBulkRecipient>>(64);
                builder.AddAttribute(65, "Data", GridDataDlCurrent);
                builder.AddAttribute(66, "EditMode", GridEditMode.None);
                builder.AddAttribute(67, "Pageable", true);
                builder.AddAttribute(68, "FilterMode", GridFilterMode.FilterRow);
                builder.AddAttribute(69, "Groupable", false);
                builder.AddAttribute(70, "Sortable", true);
                builder.AddAttribute(71, "SortMode", SortMode.Multiple);
                builder.AddAttribute(72, "Resizable", true);
                builder.AddAttribute(73, "Width", "100%");
                builder.AddAttribute(74, "Height", "50vh");
                builder.AddAttribute(75, "ScrollMode", GridScrollMode.Scrollable);
                builder.AddAttribute(76, "SelectionMode", GridSelectionMode.Single);
                // OnStateInit runs when the grid builds its initial state, before the first data
                // render, so initial sort or filter settings belong in OnStateInitHandlerDistList.
                builder.AddAttribute(77, "OnStateInit", EventCallback.Factory.Create<GridStateEventArgs<WebBulkRecipient>>(this, args => OnStateInitHandlerDistList(args)));
                // Page size, current page and the single selected row are each bound two-way to
                // base-class fields. This keeps them across re-renders caused by spinners or
                // exports.
                builder.AddAttribute(78, "PageSize", GridPageSizeDlCurrent);
                builder.AddAttribute(79, "PageSizeChanged", EventCallback.Factory.Create<int>(this, value => GridPageSizeDlCurrent = value));
                builder.AddAttribute(80, "Page", GridCurrentPageDlCurrent);
                builder.AddAttribute(81, "PageChanged", EventCallback.Factory.Create<int>(this, value => GridCurrentPageDlCurrent = value));
                builder.AddAttribute(82, "SelectedItems", oLiGridSelectedDlCurrent);
                builder.AddAttribute(83, "SelectedItemsChanged", EventCallback.Factory.Create<IEnumerable<WebBulkRecipient>>(this, value => oLiGridSelectedDlCurrent = value));
                // The jumps in sequence numbers (84, 89, 117, 140, 150) leave room for the ranges
                // used by the helper methods, so the numbers stay unique and ascending.
                builder.AddAttribute(84, "GridSettings", (RenderFragment)RenderGridSettings);
                builder.AddAttribute(89, "GridToolBarTemplate", (RenderFragment)RenderGridToolBar);
                builder.AddAttribute(117, "GridColumns", (RenderFragment)RenderGridColumns);
                builder.AddAttribute(140, "GridExport", (RenderFragment)RenderGridExport);
                // The grid instance is stored after it renders. GridDataDlCurrentRef is therefore
                // unset until the first render that includes the grid, and it refers to a new
                // instance whenever the guard above drops the grid and later renders it again.
                builder.AddComponentReferenceCapture(150, grid => GridDataDlCurrentRef = (TelerikGrid<WebBulkRecipient>)grid);
                builder.CloseComponent();

                builder.CloseElement();
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        /// <summary>
        /// Defines the dropdown's three columns: name, author and numeric ID. Filtering uses
        /// Contains on the text field, so typing part of a service name narrows the list.
        /// </summary>
        private void RenderServiceColumns(RenderTreeBuilder columns)
        {
            columns.OpenComponent<MultiColumnComboBoxColumn>(32);
            columns.AddAttribute(33, "Field", "ServiceName");
            columns.AddAttribute(34, "Title", "Service Name");
            columns.AddAttribute(35, "Width", "350px");
            columns.CloseComponent();
            columns.AddMarkupContent(36, "\r\n                    ");
            columns.OpenComponent<MultiColumnComboBoxColumn>(37);
            columns.AddAttribute(38, "Field", "AuthorName");
            columns.AddAttribute(39, "Title", "Author");
            columns.AddAttribute(40, "Width", "250px");
            columns.CloseComponent();
            columns.AddMarkupContent(41, "\r\n                    ");
            columns.OpenComponent<MultiColumnComboBoxColumn>(42);
            columns.AddAttribute(43, "Field", "ServiceId");
            columns.AddAttribute(44, "Title", "ID");
            columns.AddAttribute(45, "Width", "125px");
            columns.CloseComponent();
        }

        /// <summary>
        /// Lets the user type a page number, and takes the page-size choices and the number of
        /// pager buttons from base-class fields.
        /// </summary>
        private void RenderGridSettings(RenderTreeBuilder settings)
        {
            settings.OpenComponent<GridPagerSettings>(85);
            settings.AddAttribute(86, "InputType", PagerInputType.Input);
            settings.AddAttribute(87, "PageSizes", GridPageSizeOptionsDlCurrent);
            settings.AddAttribute(88, "ButtonCount", GridButtonCntDlCurrent);
            settings.CloseComponent();
        }

        /// <summary>
        /// Builds the grid toolbar. Both CSV buttons use the grid's built-in CsvExport command, and
        /// their OnClick handlers in the base class run alongside that export.
        /// </summary>
        private void RenderGridToolBar(RenderTreeBuilder toolBar)
        {
            // Both CSV buttons are disabled while either CSV export is running or when the list is
            // null or empty. For example, with 0 rows, or while the email export is still running,
            // neither button can be pressed.
            bool isExportEnabled = !IsExportingEmailDistListCsv && !IsExportingTextDistListCsv && GridDataDlCurrent != null && GridDataDlCurrent.Count > 0;

            toolBar.OpenComponent<GridCommandButton>(90);
            toolBar.AddAttribute(91, "Command", "CsvExport");
            toolBar.AddAttribute(92, "OnClick", EventCallback.Factory.Create<GridCommandEventArgs>(this, BtnExportEmailCsv));
            toolBar.AddAttribute(93, "Enabled", isExportEnabled);
            toolBar.AddAttribute(94, "Icon", SvgIcon.FileExcel);
            toolBar.AddAttribute(95, "ChildContent", (RenderFragment)(button =>
            {
                button.OpenComponent<TelerikLoader>(96);
                button.AddAttribute(97, "Visible", IsExportingEmailDistListCsv);
                button.AddAttribute(98, "ThemeColor", "light");
                button.CloseComponent();
                button.AddMarkupContent(99, "\r\n                            ");
                button.AddContent(100, IsExportingEmailDistListCsv ? "Exporting Email List..." : "Export Email CSV");
            }));
            toolBar.CloseComponent();

            // Comparing with true means only an explicit true shows the text-number export. Any
            // other value renders the email button alone.
            if (SelectedWebService.IsSocketLabsUsingSeparateTextDistList == true)
            {
                toolBar.OpenComponent<GridCommandButton>(101);
                toolBar.AddAttribute(102, "Command", "CsvExport");
                toolBar.AddAttribute(103, "OnClick", EventCallback.Factory.Create<GridCommandEventArgs>(this, BtnExportTextCsv));
                toolBar.AddAttribute(104, "Enabled", isExportEnabled);
                toolBar.AddAttribute(105, "Icon", SvgIcon.FileExcel);
                toolBar.AddAttribute(106, "ChildContent", (RenderFragment)(button =>
                {
                    button.OpenComponent<TelerikLoader>(107);
                    button.AddAttribute(108, "Visible", IsExportingTextDistListCsv);
                    button.AddAttribute(109, "ThemeColor", "light");
                    button.CloseComponent();
                    button.AddMarkupContent(110, "\r\n                                ");
                    button.AddContent(111, IsExportingTextDistListCsv ? "Exporting Text List..." : "Export Text CSV");
                }));
                toolBar.CloseComponent();
            }

            // The Excel button has no Enabled binding and no click handler, so it is always
            // clickable and relies only on the grid's own ExcelExport command.
            toolBar.OpenComponent<GridCommandButton>(112);
            toolBar.AddAttribute(113, "Command", "ExcelExport");
            toolBar.AddAttribute(114, "Icon", SvgIcon.FileExcel);
            toolBar.AddAttribute(115, "ChildContent", (RenderFragment)(button => button.AddContent(116, "Export All")));
            toolBar.CloseComponent();
        }

        /// <summary>
        /// Defines three read-only columns: a check mark for text-number rows, the friendly name
        /// and the email address.
        /// </summary>
        private void RenderGridColumns(RenderTreeBuilder columns)
        {
            columns.OpenComponent<GridColumn>(118);
            columns.AddAttribute(119, "Field", "IsTextNumber");
            columns.AddAttribute(120, "Title", "Text List?");
            columns.AddAttribute(121, "Editable", false);
            columns.AddAttribute(122, "Width", "75px");
            // The template gets the row item as object and draws a check icon only when
            // IsTextNumber is true. Otherwise the cell is left empty.
            columns.AddAttribute(123, "Template", (RenderFragment<object>)(context => cell =>
            {
                if ((context as WebBulkRecipient).IsTextNumber)
                {
                    cell.OpenComponent<TelerikSvgIcon>(124);
                    cell.AddAttribute(125, "Icon", SvgIcon.Check);
                    cell.AddAttribute(126, "Class", "iss-grid-check-col");
                    cell.CloseComponent();
                }
            }));
            columns.CloseComponent();
            columns.AddMarkupContent(127, "\r\n                        ");

            columns.OpenComponent<GridColumn>(128);
            columns.AddAttribute(129, "Field", "FriendlyName");
            columns.AddAttribute(130, "Title", "Friendly Name");
            // The friendly-name column can be hidden through IsFriendlyNameVisible without
            // rebuilding the column set, so the sequence numbers stay the same.
            columns.AddAttribute(131, "Visible", IsFriendlyNameVisible);
            columns.AddAttribute(132, "Editable", false);
            columns.AddAttribute(133, "Width", "350px");
            columns.CloseComponent();
            columns.AddMarkupContent(134, "\r\n                        ");

            columns.OpenComponent<GridColumn>(135);
            columns.AddAttribute(136, "Field", "Email");
            columns.AddAttribute(137, "Title", "Email");
            columns.AddAttribute(138, "Editable", false);
            columns.AddAttribute(139, "Width", "350px");
            columns.CloseComponent();
        }

        /// <summary>
        /// Configures the grid's CSV and Excel exporters. AllPages makes both exports include every
        /// row, not just the visible page.
        /// </summary>
        private void RenderGridExport(RenderTreeBuilder export)
        {
            export.OpenComponent<GridCsvExport>(141);
            // The file name is computed at render time, so the CSV name reflects whatever state
            // GetFileNameCsv reads at the last render before the export.
            export.AddAttribute(142, "FileName", GetFileNameCsv());
            // The before and after hooks run around each CSV export. They are where the base class
            // can switch the export flags that drive the toolbar spinners.
            export.AddAttribute(143, "OnBeforeExport", EventCallback.Factory.Create<GridBeforeCsvExportEventArgs>(this, args => OnBeforeExportCsv(args)));
            export.AddAttribute(144, "OnAfterExport", EventCallback.Factory.Create<GridAfterCsvExportEventArgs>(this, args => OnAfterExportCsv(args)));
            export.AddAttribute(145, "AllPages", true);
            export.CloseComponent();
            export.AddMarkupContent(146, "\r\n                        ");

            export.OpenComponent<GridExcelExport>(147);
            // Uses the service's own Excel file name. The null branch is an extra guard, because
            // this fragment is only rendered when a service is selected.
            export.AddAttribute(148, "FileName", SelectedWebService is null ? "" : SelectedWebService.FileNameExcelDistList);
            export.AddAttribute(149, "AllPages", true);
            export.CloseComponent();
        }
    }
}
