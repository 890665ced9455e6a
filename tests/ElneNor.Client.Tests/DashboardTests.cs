/*
 * Drives the Dashboard page through bUnit: a service is chosen, its distribution list is loaded
 * with the first button, and the grid, its headers and its toolbar exports are checked against the
 * subscribers of two services. Each export is read back from the arguments of the
 * telerikBlazor.saveFile interop call, not from disk.
 */
using Bunit;
using ElneNor.Client.Pages;
using MiniExcelLibs;
using System.Text;
using Xunit;

namespace ElneNor.Client.Tests;

public class DashboardTests : PageTestBase
{
    // Service 1 "Trade Alerts" keeps a separate text list; service 2 "Company News" does not.
    private static readonly string[] TradeEmails = ["5555550101", "5555550102", "alice@example.com", "bob@example.com", "carol@example.com"];

    /// <summary>
    /// Waits for three service options before changing the select, so the change lands after the
    /// service list has loaded; a failed load leaves a single option, so three means two services
    /// came back.
    /// </summary>
    private async Task<IRenderedComponent<Dashboard>> RenderWithService(int iServiceId)
    {
        var cut = Render<Dashboard>();
        cut.WaitForAssertion(() => Assert.Equal(3, cut.FindAll("#AmMcbServiceId option").Count));
        await cut.Find("#AmMcbServiceId").ChangeAsync(iServiceId.ToString());
        return cut;
    }

    private async Task<IRenderedComponent<Dashboard>> RenderWithList(int iServiceId)
    {
        var cut = await RenderWithService(iServiceId);
        await cut.Find("button.iss-btn-0").ClickAsync(new());
        cut.WaitForAssertion(() => Assert.NotEmpty(cut.FindAll("tr.k-master-row")));
        return cut;
    }

    private List<string> Headers(IRenderedComponent<Dashboard> cut) => cut.FindAll("th").Select(th => th.TextContent).ToList();

    /// <summary>Clicks the toolbar button and returns the file it downloads.</summary>
    private async Task<(string Name, byte[] Bytes)> Export(IRenderedComponent<Dashboard> cut, string sButton)
    {
        // Counts earlier saveFile calls first so the wait can tell this export's call from any
        // made before it in the same test, and Last() is then the call just made.
        var iBefore = JSInterop.Invocations["telerikBlazor.saveFile"].Count;
        await cut.FindAll(".k-grid-toolbar button").Single(b => b.TextContent.Trim() == sButton).ClickAsync(new());
        cut.WaitForAssertion(() => Assert.Equal(iBefore + 1, JSInterop.Invocations["telerikBlazor.saveFile"].Count));
        var oArgs = JSInterop.Invocations["telerikBlazor.saveFile"].Last().Arguments;
        // Argument 0 is the download's file name and argument 1 its content.
        return ((string)oArgs[0]!, (byte[])oArgs[1]!);
    }

    /// <summary>
    /// The assertions compare whole arrays, so a row break after the last CSV row would add an
    /// empty element and fail them.
    /// </summary>
    private static string[] Lines(byte[] bytes) => Encoding.UTF8.GetString(bytes).Split("\r\n");

    [Fact]
    public async Task Loading_the_distribution_list_fills_the_grid_sorted_by_email_and_paged()
    {
        var cut = await RenderWithService(1);
        // Before the list is loaded the grid has no rows and no Friendly Name column.
        Assert.Empty(cut.FindAll("tr.k-master-row"));
        Assert.Equal(["Text List?", "Email"], Headers(cut));

        await cut.Find("button.iss-btn-0").ClickAsync(new());

        cut.WaitForAssertion(() => Assert.Equal(TradeEmails,
            cut.FindAll("tr.k-master-row").Select(tr => tr.QuerySelectorAll("td").Last().TextContent)));
        Assert.Equal(["Text List?", "Friendly Name", "Email"], Headers(cut));
        // Rows sort by the Email column as text, so the two phone numbers come before the
        // addresses; those two are the text-list rows, hence the check icons on the first two rows
        // only.
        Assert.Equal([1, 1, 0, 0, 0], cut.FindAll("tr.k-master-row").Select(tr => tr.QuerySelectorAll("td:first-child svg.k-svg-i-check").Length));
        // All five recipients fit on one page.
        Assert.Equal("page 1 of 1", cut.Find(".k-pager-info").TextContent);
        Assert.Contains("Load Distribution List", cut.Find("button.iss-btn-0").TextContent);
    }

    [Fact]
    public async Task Csv_exports_of_a_service_with_a_separate_text_list_split_email_and_text()
    {
        var cut = await RenderWithList(1);

        var (sEmailName, aEmail) = await Export(cut, "Export Email CSV");
        Assert.Equal("TradeAlerts_DistList-Email.csv", sEmailName);
        // A recipient with no friendly name gives an empty first field, as for carol.
        Assert.Equal(["Friendly Name,Email", "Alice Smith,alice@example.com", "Bob Jones,bob@example.com", ",carol@example.com"], Lines(aEmail));

        var (sTextName, aText) = await Export(cut, "Export Text CSV");
        Assert.Equal("TradeAlerts_DistList-Text.csv", sTextName);
        Assert.Equal(["Friendly Name,Email", "Dan Brown,5555550101", ",5555550102"], Lines(aText));
    }

    [Fact]
    public async Task Email_csv_of_a_service_without_a_separate_text_list_holds_every_recipient()
    {
        var cut = await RenderWithList(2);
        // Service 2 has no separate text list, so there is no Text CSV button and its phone number
        // 5555550103 appears in the email CSV.
        Assert.DoesNotContain(cut.FindAll(".k-grid-toolbar button"), b => b.TextContent.Contains("Export Text CSV"));

        var (sName, aBytes) = await Export(cut, "Export Email CSV");

        Assert.Equal("CompanyNews_DistList-Email.csv", sName);
        Assert.Equal(["Friendly Name,Email", ",5555550103", "Erin Clark,erin@example.com", ",frank@example.com", "Grace Lee,grace@example.com"], Lines(aBytes));
    }

    [Fact]
    public async Task Export_all_downloads_every_recipient_as_excel()
    {
        var cut = await RenderWithList(1);

        var (sName, aBytes) = await Export(cut, "Export All");

        Assert.Equal("TradeAlerts_DistList.xlsx", sName);
        // The header row names the keys; the Text List? column is converted with ToBoolean because
        // the stored cell type is not asserted.
        var liRows = MiniExcel.Query(new MemoryStream(aBytes), useHeaderRow: true).Cast<IDictionary<string, object>>().ToList();
        Assert.Equal(TradeEmails, liRows.Select(r => (string)r["Email"]));
        Assert.Equal([true, true, false, false, false], liRows.Select(r => Convert.ToBoolean(r["Text List?"])));
    }
}
