using AngleSharp.Dom;
using Bunit;
using ElneNor.Client.Pages;
using Microsoft.AspNetCore.Components.Forms;
using Xunit;
using Index = ElneNor.Client.Pages.Index;

namespace ElneNor.Client.Tests;

public class IndexTests : PageTestBase
{
    private readonly IRenderedComponent<Index> cut;

    public IndexTests()
    {
        cut = Render<Index>();
        cut.WaitForAssertion(() => Assert.Equal(3, cut.FindAll("#AmMcbServiceId option").Count));
    }

    private void Choose(string sServiceId, string sAlertTypeId)
    {
        cut.Find("#AmMcbServiceId").Change(sServiceId);
        cut.Find("#AmAlertType").Change(sAlertTypeId);
    }

    private IElement Button(string sText) => cut.FindAll("button").Single(b => b.TextContent.Trim() == sText);

    private IElement SymbolPicker => cut.FindAll("select").Single(s => s.QuerySelector("option[value=AAPL]") != null);

    private IElement Field(string sLabel) => cut.FindAll("label").Single(l => l.TextContent == sLabel).ParentElement!.NextElementSibling!;

    private string Send()
    {
        var iAlerts = JSInterop.Invocations["alert"].Count;
        Button("Send").Click();
        cut.WaitForAssertion(() => Assert.True(JSInterop.Invocations["alert"].Count > iAlerts));
        return Alerts.Last();
    }

    [Fact]
    public void A_service_and_alert_type_bring_their_sections_and_fields()
    {
        cut.Find("#AmMcbServiceId").Change("2");
        Assert.Equal(new[] { "<Select the Alert Type>", "Announcement", "Earnings" }, cut.FindAll("#AmAlertType option").Select(o => o.TextContent));
        Assert.Empty(cut.FindAll("#UploadAttachments"));
        Assert.Empty(cut.FindAll("#AlertSendTextMessageInd"));
        Assert.DoesNotContain(cut.FindAll("button"), b => b.TextContent.Contains("Load Custom Templates"));

        Choose("1", "11");
        Assert.Single(cut.FindAll("#UploadAttachments"));
        Assert.True(cut.Find("#AlertSendTextMessageInd").HasAttribute("checked"));
        Assert.Equal("trade-alert", cut.Find("#AmSlTemplate").GetAttribute("value"));
        Assert.Single(cut.FindAll("#AmBody"));
        SymbolPicker.Change("NVDA");
        Assert.Equal("NVIDIA Corporation", Field("Symbol Name").GetAttribute("value"));
        cut.Find("#AmSubject").Input("NVDA: buy");
        Assert.Equal("NVDA: buy", cut.Instance.oAlertMsg.EmailSubject);
    }

    [Fact]
    public void Custom_templates_load_and_one_is_selected()
    {
        Choose("1", "12");
        Assert.Empty(cut.FindAll("#AmSlTemplate"));
        Assert.Contains("No custom templates loaded", cut.Find(".iss-status-message-failed").TextContent);

        Button("Load Custom Templates").Click();
        cut.WaitForAssertion(() => Assert.Equal(3, cut.FindAll(".k-card-title").Count));
        cut.FindAll(".k-card").Single(c => c.TextContent.Contains("weekly-digest")).QuerySelector("button")!.Click();

        cut.WaitForAssertion(() => Assert.Equal("weekly-digest", cut.Find("#AmSlTemplate").GetAttribute("value")));
    }

    [Fact]
    public void Each_missing_required_field_has_its_own_message_and_nothing_is_sent()
    {
        var sMessage = Send();
        Assert.Contains("Please select the Service.", sMessage);
        Assert.Contains("Please select the Alert Type.", sMessage);
        Assert.Contains("Please enter the Subject for Email Subscribers.", sMessage);

        Choose("1", "12");
        Assert.Equal("Please select a SocketLabs Template.", Send());

        Choose("2", "22");
        cut.Find("#AmIsTestAlertInd").Change("1");
        cut.WaitForAssertion(() => Assert.Equal(4, cut.FindAll("tr.k-master-row").Count));
        Assert.Equal("Please select at least one subscriber to send the test or resend to.", Send());
        Assert.Empty(OutboxFiles);
    }

    [Fact]
    public void A_send_reaches_the_service_subscribers_with_text_on_or_off()
    {
        Choose("1", "11");
        SymbolPicker.Change("AAPL");
        cut.Find("#AmSubject").Input("AAPL: sell");
        cut.Find("#AmAlertTextMessage").Input("Sell AAPL");

        Assert.Equal("Notification sent to 3 email subscribers and 2 text subscribers.", Send());
        var sSent = File.ReadAllText(OutboxFiles.Single());
        Assert.Contains("\"AAPL: sell\"", sSent);
        Assert.Contains("\"Sell AAPL\"", sSent);

        cut.Find("#AlertSendTextMessageInd").Change(false);
        Assert.Equal("Notification sent to 3 email subscribers and 0 text subscribers.", Send());
    }

    [Fact]
    public void A_test_goes_only_to_the_selected_recipients()
    {
        Choose("2", "21");
        cut.Find("#AmSubject").Input("Meeting");
        cut.Find("#AmIsTestAlertInd").Change("1");
        cut.WaitForAssertion(() => Assert.Equal(4, cut.FindAll("tr.k-master-row").Count));
        Assert.Equal(new[] { "5555550103", "erin@example.com", "frank@example.com", "grace@example.com" }, cut.FindAll("tr.k-master-row td:last-child").Select(c => c.TextContent));
        IElement CheckBox(int iRow) => cut.FindAll("tr.k-master-row")[iRow].QuerySelector("input[type=checkbox]")!;
        CheckBox(0).Change(true);
        CheckBox(1).Change(true);
        cut.Find("th button").Click();
        Assert.DoesNotContain(cut.Instance.oAlertMsg.LiDistributionList, r => r.IsSelected);
        CheckBox(2).Change(true);

        Assert.Equal("Notification sent to 1 email subscribers and 0 text subscribers.", Send());
        Assert.Contains("\"TEST: Meeting\"", File.ReadAllText(OutboxFiles.Single()));
    }

    [Fact]
    public void View_subscribers_disables_selection_and_send_and_help_explains_the_choices()
    {
        cut.Find("#AmMcbServiceId").Change("1");
        cut.Find("#AmIsTestAlertInd").Change("3");
        cut.WaitForAssertion(() => Assert.Equal(5, cut.FindAll("tr.k-master-row").Count));

        Assert.All(cut.FindAll("tr.k-master-row input[type=checkbox]"), c => Assert.True(c.HasAttribute("disabled")));
        Assert.True(Button("Send").HasAttribute("disabled"));
        Assert.Contains("Friendly Name", cut.Find("thead").TextContent);

        Button("Help").Click();
        Assert.Contains("View Subscribers: shows the service's distribution list; nothing is sent.", Alerts.Single());
    }

    [Fact]
    public void The_previous_message_loads_and_clear_empties_the_form()
    {
        Choose("2", "22");
        Button("Load Previous Message").Click();
        cut.WaitForAssertion(() => Assert.Equal("There is no previous message for this Service and Alert Type.", Alerts.Single()));
        SymbolPicker.Change("MSFT");
        Field("Quarter").Input("Q3 2026");
        Send();

        Button("Clear").Click();
        Assert.Equal("", cut.Find("#AmMcbServiceId").GetAttribute("value"));
        Assert.Empty(cut.FindAll("#AmSubject"));

        Choose("2", "22");
        Button("Load Previous Message").Click();
        cut.WaitForAssertion(() => Assert.Equal("MSFT", SymbolPicker.GetAttribute("value")));
        Assert.Equal("Microsoft Corporation", Field("Symbol Name").GetAttribute("value"));
        Assert.Equal("Q3 2026", Field("Quarter").GetAttribute("value"));
        Assert.Equal("Earnings Report", cut.Find("#AmSubject").GetAttribute("value"));
    }

    [Fact]
    public void Attachments_of_an_allowed_type_and_size_upload_and_remove()
    {
        Choose("1", "11");
        cut.FindComponent<InputFile>().UploadFiles(
            InputFileContent.CreateFromText("Quarterly report", "report.pdf"),
            InputFileContent.CreateFromText("MZ", "tool.exe"),
            InputFileContent.CreateFromBinary(new byte[4 * 1024 * 1024 + 1], "huge.pdf"));
        Assert.Equal(new[] { "File type not allowed.", "File size too large." }, cut.FindAll(".k-file-invalid .k-file-validation-message").Select(m => m.TextContent));

        Button("Upload").Click();
        cut.WaitForAssertion(() => Assert.Equal(new[] { "report.pdf" }, cut.Instance.oAlertMsg.LiAttachments));
        Assert.Equal(new[] { "report.pdf" }, Directory.GetFiles(Uploads).Select(Path.GetFileName));

        Button("Remove").Click();
        cut.WaitForAssertion(() => Assert.Empty(cut.Instance.oAlertMsg.LiAttachments));
        Assert.Empty(Directory.GetFiles(Uploads));
    }
}
