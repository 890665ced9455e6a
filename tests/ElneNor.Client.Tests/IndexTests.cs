/*
 * Exercises the Notify Subscribers page through bUnit against the server: choosing a service and
 * alert type, client-side checks before sending, test sends to picked rows, the View Subscribers
 * mode, loading the previous message, and attachment upload and removal. Each test reads results
 * from the alerts raised, the outbox files the server writes and the uploads folder. A signed-out
 * variant shows how a failed API call is reported.
 */
using AngleSharp.Dom;
using Bunit;
using ElneNor.Client.Pages;
using Microsoft.AspNetCore.Components.Forms;
using Xunit;
using Index = ElneNor.Client.Pages.Index;

namespace ElneNor.Client.Tests;

public class IndexTests : PageTestBase
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts from a freshly rendered
    /// page.
    /// </summary>
    private readonly IRenderedComponent<Index> cut;

    public IndexTests()
    {
        cut = Render<Index>();
        cut.WaitForAssertion(() => Assert.Equal(3, cut.FindAll("#AmMcbServiceId option").Count));
    }

    /// <summary>
    /// The service goes first because the alert type options depend on it, as the service-2 list
    /// shows.
    /// </summary>
    private async Task Choose(string sServiceId, string sAlertTypeId)
    {
        await cut.Find("#AmMcbServiceId").ChangeAsync(sServiceId);
        await cut.Find("#AmAlertType").ChangeAsync(sAlertTypeId);
    }

    private IElement Button(string sText) => cut.FindAll("button").Single(b => b.TextContent.Trim() == sText);

    private Task Click(string sText) => Button(sText).ClickAsync(new());

    /// <summary>
    /// The symbol picker is told apart from the other selects as the only one holding an AAPL
    /// option.
    /// </summary>
    private IElement SymbolPicker => cut.FindAll("select").Single(s => s.QuerySelector("option[value=AAPL]") != null);

    /// <summary>
    /// Relies on the input being the element right after the label's parent, since callers read its
    /// value and type into it.
    /// </summary>
    private IElement Field(string sLabel) => cut.FindAll("label").Single(l => l.TextContent == sLabel).ParentElement!.NextElementSibling!;

    /// <summary>
    /// The result of a send is whatever the page last showed as an alert.
    /// </summary>
    private async Task<string> Send()
    {
        await Click("Send");
        return Alerts.Last();
    }

    [Fact]
    public async Task A_service_and_alert_type_bring_their_sections_and_fields()
    {
        await cut.Find("#AmMcbServiceId").ChangeAsync("2");
        // Service 2 offers two alert types after the select's first entry.
        Assert.Equal(new[] { "<Select the Alert Type>", "Announcement", "Earnings" }, cut.FindAll("#AmAlertType option").Select(o => o.TextContent));
        Assert.Empty(cut.FindAll("#UploadAttachments"));
        Assert.Empty(cut.FindAll("#AlertSendTextMessageInd"));
        Assert.DoesNotContain(cut.FindAll("button"), b => b.TextContent.Contains("Load Custom Templates"));

        await Choose("1", "11");
        Assert.Single(cut.FindAll("#UploadAttachments"));
        Assert.True(cut.Find("#AlertSendTextMessageInd").HasAttribute("checked"));
        // Alert type 11 of service 1 comes with its template name already filled.
        Assert.Equal("trade-alert", cut.Find("#AmSlTemplate").GetAttribute("value"));
        Assert.Single(cut.FindAll("#AmBody"));
        await SymbolPicker.ChangeAsync("NVDA");
        // Picking a symbol fills Symbol Name from the trade symbols loaded with the services.
        Assert.Equal("NVIDIA Corporation", Field("Symbol Name").GetAttribute("value"));
        await cut.Find("#AmSubject").InputAsync("NVDA: buy");
        Assert.Equal("NVDA: buy", cut.Instance.oAlertMsg.EmailSubject);
    }

    [Fact]
    public async Task Custom_templates_load_and_one_is_selected()
    {
        // Alert type 12 has no preset template, so the template field is absent and a status line
        // says none are loaded.
        await Choose("1", "12");
        Assert.Empty(cut.FindAll("#AmSlTemplate"));
        Assert.Contains("No custom templates loaded", cut.Find(".iss-status-message-failed").TextContent);

        await Click("Load Custom Templates");
        cut.WaitForAssertion(() => Assert.Equal(3, cut.FindAll(".k-card-title").Count));
        await cut.FindAll(".k-card").Single(c => c.TextContent.Contains("weekly-digest")).QuerySelector("button")!.ClickAsync(new());

        cut.WaitForAssertion(() => Assert.Equal("weekly-digest", cut.Find("#AmSlTemplate").GetAttribute("value")));
    }

    [Fact]
    public async Task Each_missing_required_field_has_its_own_message_and_nothing_is_sent()
    {
        // With nothing chosen, the three required-field messages arrive in one alert.
        var sMessage = await Send();
        Assert.Contains("Please select the Service.", sMessage);
        Assert.Contains("Please select the Alert Type.", sMessage);
        Assert.Contains("Please enter the Subject for Email Subscribers.", sMessage);

        await Choose("1", "12");
        Assert.Equal("Please select a SocketLabs Template.", await Send());

        await Choose("2", "22");
        // Mode 1 is a test send, which shows the service's four recipients with none selected.
        await cut.Find("#AmIsTestAlertInd").ChangeAsync("1");
        cut.WaitForAssertion(() => Assert.Equal(4, cut.FindAll("tr.k-master-row").Count));
        Assert.Equal("Please select at least one subscriber to send the test or resend to.", await Send());
        // No outbox file means none of the attempts above reached a successful send.
        Assert.Empty(OutboxFiles);
    }

    [Fact]
    public async Task A_send_reaches_the_service_subscribers_with_text_on_or_off()
    {
        await Choose("1", "11");
        await SymbolPicker.ChangeAsync("AAPL");
        await cut.Find("#AmSubject").InputAsync("AAPL: sell");
        await cut.Find("#AmAlertTextMessage").InputAsync("Sell AAPL");

        // Service 1 keeps a separate text list: of its five subscribers the two phone numbers go
        // to text and the three addresses to email while the text checkbox is on.
        Assert.Equal("Notification sent to 3 email subscribers and 2 text subscribers.", await Send());
        var sSent = File.ReadAllText(OutboxFiles.Single());
        Assert.Contains("\"AAPL: sell\"", sSent);
        Assert.Contains("\"Sell AAPL\"", sSent);

        await cut.Find("#AlertSendTextMessageInd").ChangeAsync(false);
        // With texting off the text list is empty, while the phone numbers still stay out of the
        // email count.
        Assert.Equal("Notification sent to 3 email subscribers and 0 text subscribers.", await Send());
    }

    [Fact]
    public async Task A_test_goes_only_to_the_selected_recipients()
    {
        await Choose("2", "21");
        await cut.Find("#AmSubject").InputAsync("Meeting");
        await cut.Find("#AmIsTestAlertInd").ChangeAsync("1");
        cut.WaitForAssertion(() => Assert.Equal(4, cut.FindAll("tr.k-master-row").Count));
        Assert.Equal(new[] { "5555550103", "erin@example.com", "frank@example.com", "grace@example.com" }, cut.FindAll("tr.k-master-row td:last-child").Select(c => c.TextContent));
        IElement CheckBox(int iRow) => cut.FindAll("tr.k-master-row")[iRow].QuerySelector("input[type=checkbox]")!;
        await CheckBox(0).ChangeAsync(true);
        await CheckBox(1).ChangeAsync(true);
        // The header button clears every row selection, as the next line checks.
        await cut.Find("th button").ClickAsync(new());
        Assert.DoesNotContain(cut.Instance.oAlertMsg.LiDistributionList, r => r.IsSelected);
        await CheckBox(2).ChangeAsync(true);

        // Only frank's row is selected; service 2 has no separate text list, so it counts as one
        // email, and the test send prefixes the subject with TEST:.
        Assert.Equal("Notification sent to 1 email subscribers and 0 text subscribers.", await Send());
        Assert.Contains("\"TEST: Meeting\"", File.ReadAllText(OutboxFiles.Single()));
    }

    [Fact]
    public async Task View_subscribers_disables_selection_and_send_and_help_explains_the_choices()
    {
        await cut.Find("#AmMcbServiceId").ChangeAsync("1");
        // Mode 3 shows all five subscribers of service 1 without an alert type being chosen.
        await cut.Find("#AmIsTestAlertInd").ChangeAsync("3");
        cut.WaitForAssertion(() => Assert.Equal(5, cut.FindAll("tr.k-master-row").Count));

        Assert.All(cut.FindAll("tr.k-master-row input[type=checkbox]"), c => Assert.True(c.HasAttribute("disabled")));
        Assert.True(Button("Send").HasAttribute("disabled"));
        Assert.Contains("Friendly Name", cut.Find("thead").TextContent);

        await Click("Help");
        Assert.Contains("View Subscribers: shows the service's distribution list; nothing is sent.", Alerts.Single());
    }

    [Fact]
    public async Task The_previous_message_loads_and_clear_empties_the_form()
    {
        await Choose("2", "22");
        await Click("Load Previous Message");
        // Before any send the server finds no matching outbox file, so the page reports there is
        // no previous message.
        cut.WaitForAssertion(() => Assert.Equal("There is no previous message for this Service and Alert Type.", Alerts.Single()));
        await SymbolPicker.ChangeAsync("MSFT");
        await Field("Quarter").InputAsync("Q3 2026");
        await Send();

        // Clear resets the service select and hides the message fields.
        await Click("Clear");
        Assert.Equal("", cut.Find("#AmMcbServiceId").GetAttribute("value"));
        Assert.Empty(cut.FindAll("#AmSubject"));

        await Choose("2", "22");
        await Click("Load Previous Message");
        // Loading again restores the message just sent for service 2 and alert type 22, including
        // the symbol, the Quarter field and the subject.
        cut.WaitForAssertion(() => Assert.Equal("MSFT", SymbolPicker.GetAttribute("value")));
        Assert.Equal("Microsoft Corporation", Field("Symbol Name").GetAttribute("value"));
        Assert.Equal("Q3 2026", Field("Quarter").GetAttribute("value"));
        Assert.Equal("Earnings Report", cut.Find("#AmSubject").GetAttribute("value"));
    }

    [Fact]
    public async Task Attachments_of_an_allowed_type_and_size_upload_and_remove()
    {
        await Choose("1", "11");
        // The PDF should pass; the executable is refused by type and the second PDF by size, being
        // one byte over 4 MiB.
        cut.FindComponent<InputFile>().UploadFiles(
            InputFileContent.CreateFromText("Quarterly report", "report.pdf"),
            InputFileContent.CreateFromText("MZ", "tool.exe"),
            InputFileContent.CreateFromBinary(new byte[4 * 1024 * 1024 + 1], "huge.pdf"));
        // Only the two refused files carry messages, in the order they were added.
        cut.WaitForAssertion(() => Assert.Equal(new[] { "File type not allowed.", "File size too large." },
            cut.FindAll(".k-file-invalid .k-file-validation-message").Select(m => m.TextContent)));

        await Click("Upload");
        cut.WaitForAssertion(() => Assert.Single(cut.FindAll(".k-file-uploaded")));
        // Only the valid file is uploaded, recorded on the message and saved in the uploads
        // folder.
        Assert.Equal(new[] { "report.pdf" }, cut.Instance.oAlertMsg.LiAttachments);
        Assert.Equal(new[] { "report.pdf" }, Directory.GetFiles(Uploads).Select(Path.GetFileName));

        // Remove deletes the file on the server as well as its name on the message.
        await Click("Remove");
        cut.WaitForAssertion(() => Assert.Empty(cut.Instance.oAlertMsg.LiAttachments));
        Assert.Empty(Directory.GetFiles(Uploads));
    }
}

/// <summary>
/// Built as signed out, so the page's API calls fail.
/// </summary>
public class IndexSignedOutTests() : PageTestBase(bIsSignedIn: false)
{
    [Fact]
    public void A_failed_api_call_is_shown_and_leaves_the_service_list_empty()
    {
        var cut = Render<Index>();

        // The alert names the path of the call that failed, the service select keeps only its
        // first option, and no loader is left showing.
        cut.WaitForAssertion(() => Assert.StartsWith("Exception - ", Alerts.Single()));
        Assert.Contains("Occurred calling api/Alert/GetUserServiceRequest.", Alerts.Single());
        Assert.Single(cut.FindAll("#AmMcbServiceId option"));
        Assert.Empty(cut.FindAll(".k-loader"));
    }
}
