/*
 * Drives the Notify Subscribers form around one WebAlertMessage, oAlertMsg. Choosing a service
 * resets the form and copies the service's settings into the message. Choosing an alert type
 * copies that type's entry fields and seeds the subject, body and template name, and loading a
 * previous alert or picking a symbol fills further fields. The test/resend/view choice loads the
 * distribution list for picking recipients, and attachments are sent with the user's bearer token
 * and tracked by name. BtnSubmitForm validates, writes subject and body back into their bound
 * fields, posts the message and shows the server's reply.
 */
using ElneNor.Shared;
using ElneNor.Shared.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Telerik.Blazor.Components;

namespace QuameNex.Pages
{
    /// <summary>
    /// Notify Subscribers: fills an alert message for a service and sends it to its subscribers.
    /// </summary>
    public class IndexBase : ServicePageBase
    {
        [Inject]
        protected IAccessTokenProvider TokenProvider { get; set; }

        /// <summary>
        /// Shared by the initial value of TemplateUserMessage and by BtnClearForm, so a cleared
        /// form shows the same prompt.
        /// </summary>
        private const string NoTemplatesLoadedMessage = "No custom templates loaded. Press Load Custom Templates.";

        public WebAlertMessage oAlertMsg { get; set; } = new WebAlertMessage();

        /// <summary>
        /// The ids match TestOrResendAlertInd: 1 and 2 need selected recipients, and 3 only views
        /// the list.
        /// </summary>
        public List<WebListValue> LiLvTestOrResendInd { get; set; } = new List<WebListValue>
        {
            new WebListValue { ListValueId = 1, ListValue1 = "Send Test Message" },
            new WebListValue { ListValueId = 2, ListValue1 = "Resend Message" },
            new WebListValue { ListValueId = 3, ListValue1 = "View Subscribers" },
        };

        public string DeafultServiceAndAlertLegend { get; set; } = "Service and Alert Type";
        public string DefaultSelectServiceHelp { get; set; } = "Select the Service whose subscribers get the notification.";
        public string DefaultSelectServiceMessage { get; set; } = "<Select the Service for the alert>";
        public string DefaultSocketLabsTemplates { get; set; } = "Load the custom SocketLabs templates of the Service.";
        public string ModuleName { get; set; } = "Alert";
        public string DefaultTemplateMessge { get; set; } = "Select the type of alert; its fields follow.";
        public string DeafultSelectTemplateMessage { get; set; } = "<Select the Alert Type>";
        public string LoadPreviousMessage { get; set; } = "Load the last message sent for this Service and Alert Type.";
        public string DefaultResendSendTestViewSubscribersHelp { get; set; } = "Send a test, resend a message to chosen subscribers, or view the subscribers.";
        public string DefaultSelectResendOrTest { get; set; } = "<Send Test, Resend or View Subscribers>";
        public string DefaultSubjectLegend { get; set; } = "Message";
        public string DefaultTextLegend { get; set; } = "Message for Text Subscribers";
        public string TemplateUserMessage { get; set; } = NoTemplatesLoadedMessage;

        public bool IsTextSubjectReadonly { get; set; }
        public bool IsTextMessageReadonly { get; set; }
        public bool IsSocketLabsTemplateNameReadonly { get; set; }
        public bool IsMailingIdDisplayed { get; set; } = true;
        public bool IsSendingAlert { get; set; }
        /// <summary>
        /// Sending is off only while View Subscribers (3) is chosen.
        /// </summary>
        public bool IsSendAlertEnabled => !IsViewingRecipientsOnly();

        public List<string> AllowedFileTypes { get; set; } = new List<string> { ".pdf", ".doc", ".docx", ".xls", ".xlsx", ".txt", ".png", ".jpg" };
        /// <summary>
        /// Four megabytes, 4194304 bytes.
        /// </summary>
        public int MaxFileSize { get; set; } = 4 * 1024 * 1024;

        protected TelerikDropDownList<AlertTemplate, int?> SelectAlertTypeRef { get; set; }
        protected TelerikComboBox<WebListValue, int?> CboTestOrResendRef { get; set; }
        protected TelerikUpload TelerikUploadRef { get; set; }

        /// <summary>
        /// The grid shows the message's own distribution list, loaded by OnTestAlertIndChange.
        /// </summary>
        protected override IEnumerable<WebBulkRecipient> DistListShown => oAlertMsg.LiDistributionList;

        public void OnServiceChange(int? iServiceId)
        {
            // Clearing first drops every value of the previous service, so an unknown id leaves an
            // empty form with no service.
            BtnClearForm();
            SelectedWebService = UserServiceRequest.LiWebServices.FirstOrDefault(s => s.ServiceId == iServiceId);
            if (SelectedWebService is not null)
            {
                oAlertMsg.ServiceId = iServiceId;
                oAlertMsg.IsServiceUsingTemplates = SelectedWebService.IsUsingSlTemplates;
                oAlertMsg.IsAttachmentsAllowed = SelectedWebService.IsAttachmentsAllowed;
                // A null setting counts as no separate text message.
                oAlertMsg.IsServiceSendingASeparateTextMsg = SelectedWebService.IsSocketLabsUsingSeparateTextDistList == true;
                oAlertMsg.IsTextingEnabledOverride = true;
            }
        }

        public void OnAlertTypeChange(object value)
        {
            // value as int? gives null for anything but an int, so no type is found and the entry
            // fields are hidden.
            var oType = SelectedWebService?.LiAlertTemplates.FirstOrDefault(t => t.Id == value as int?);
            // The fields are copied into new objects, so typing into them leaves the service's
            // template defaults intact, and picking the type again restores them.
            var liFields = oType?.LiAlertTemplateData.Select(f => new AlertTemplateData
            {
                Name = f.Name,
                Label = f.Label,
                Placeholder = f.Placeholder,
                Value = f.Value,
                IsBoundToSubject = f.IsBoundToSubject,
                IsBoundToFormRtfBody = f.IsBoundToFormRtfBody
            }).ToList() ?? new List<AlertTemplateData>();

            oAlertMsg.AlertTemplateId = oType?.Id;
            oAlertMsg.LiAlertTemplateDataCustomized = liFields;
            // The first field bound to the subject and the first bound to the body seed those
            // inputs; without such fields they become empty.
            oAlertMsg.EmailSubject = liFields.FirstOrDefault(f => f.IsBoundToSubject == true)?.Value ?? "";
            oAlertMsg.MessageBody = liFields.FirstOrDefault(f => f.IsBoundToFormRtfBody == true)?.Value ?? "";
            oAlertMsg.IsMessageBodyVisible = liFields.Any(f => f.IsBoundToFormRtfBody == true);
            oAlertMsg.IsEntryFieldsVisible = oType is not null;
            // An alert type with an empty template name clears any template picked before.
            oAlertMsg.TemplateName = oType?.SlTemplateName ?? "";
            oAlertMsg.SymbolNameDisp = "";
        }

        /// <summary>
        /// Sets the Symbol field and the symbol's name; with <paramref name="bIsRefresh"/> (a loaded message)
        /// a SymbolName field keeps the name it was sent with.
        /// </summary>
        public void OnSymbolChangeEvent(object value, bool bIsRefresh)
        {
            // A non-string value counts as an empty symbol, which clears the Symbol field and
            // finds no name.
            var sSymbol = value as string ?? "";
            var liFields = oAlertMsg.LiAlertTemplateDataCustomized;
            var oSymbolField = liFields.FirstOrDefault(f => f.Name == "Symbol");
            if (oSymbolField is not null)
            {
                oSymbolField.Value = sSymbol;
            }
            oAlertMsg.SymbolNameDisp = UserServiceRequest.LiTradeSymbols.FirstOrDefault(t => t.Symbol == sSymbol)?.SymbolName ?? "";
            var oNameField = liFields.FirstOrDefault(f => f.Name == "SymbolName");
            // The name field is overwritten unless this is a refresh and the field already has
            // text. For example, loading a message whose SymbolName is X keeps X even if the
            // symbol list names that symbol otherwise.
            if (oNameField is not null && !(bIsRefresh && !string.IsNullOrWhiteSpace(oNameField.Value)))
            {
                oNameField.Value = oAlertMsg.SymbolNameDisp;
            }
        }

        public async Task BtnLoadTemplates()
        {
            // Needs a selected service. A failed or empty answer stores an empty list and sets the
            // no-templates message.
            SelectedWebService.LiSlTemplates = await GetFromApi<List<SlTemplate>>(ApiPaths.GetSlTemplates + SelectedWebService.ServiceId) ?? new List<SlTemplate>();
            if (SelectedWebService.LiSlTemplates.Count == 0)
            {
                TemplateUserMessage = "There are no custom SocketLabs templates for " + SelectedWebService.ServiceName + ".";
            }
        }

        public void OnClickSelectTemplate(SlTemplate oTemplate)
        {
            oAlertMsg.TemplateName = oTemplate.Name;
        }

        public bool IsLoadPreviousAlertEnabled()
        {
            // Comparing the nullable ids with > 0 gives false for null, so both a service and an
            // alert type must be chosen.
            return oAlertMsg.ServiceId > 0 && oAlertMsg.AlertTemplateId > 0;
        }

        public async Task BtnLoadPreviousAlert()
        {
            // A No Content answer and a failed call both arrive here as null.
            var oPrevious = await GetFromApi<WebAlertMessage>(ApiPaths.GetPreviousAlert + oAlertMsg.ServiceId + "/" + oAlertMsg.AlertTemplateId);
            if (oPrevious is null)
            {
                await ShowMessage("There is no previous message for this Service and Alert Type.");
                return;
            }
            oAlertMsg.EmailSubject = oPrevious.EmailSubject;
            oAlertMsg.MessageBody = oPrevious.MessageBody;
            oAlertMsg.TextSubject = oPrevious.TextSubject;
            oAlertMsg.TextMessage = oPrevious.TextMessage;
            oAlertMsg.TemplateName = oPrevious.TemplateName;
            oAlertMsg.MailingId = oPrevious.MailingId;
            foreach (var oField in oAlertMsg.LiAlertTemplateDataCustomized)
            {
                // Fields are matched by name. A field missing from the previous message keeps its
                // current value, and fields that only the previous message has are ignored.
                oField.Value = oPrevious.LiAlertTemplateDataCustomized.FirstOrDefault(f => f.Name == oField.Name)?.Value ?? oField.Value;
            }
            var oSymbolField = oAlertMsg.LiAlertTemplateDataCustomized.FirstOrDefault(f => f.Name == "Symbol");
            if (oSymbolField is not null)
            {
                // Passing true keeps the SymbolName that the previous message was sent with, while
                // the shown name is refreshed.
                OnSymbolChangeEvent(oSymbolField.Value, true);
            }
        }

        public async Task OnTestAlertIndChange(object value)
        {
            // Any value other than a positive int, including null for no choice, empties the list
            // and means a plain send to all subscribers.
            oAlertMsg.TestOrResendAlertInd = value as int?;
            oAlertMsg.LiDistributionList = oAlertMsg.TestOrResendAlertInd > 0
                ? await GetDistributionList(oAlertMsg.ServiceId)
                : new List<WebBulkRecipient>();
        }

        public bool IsDistListVisible()
        {
            return oAlertMsg.TestOrResendAlertInd > 0;
        }

        public bool IsViewingRecipientsOnly()
        {
            // Only View Subscribers makes the page view-only, and IsSendAlertEnabled turns off
            // sending for it.
            return oAlertMsg.TestOrResendAlertInd == 3;
        }

        public async Task BtnShowHelpSendTestOrResend()
        {
            await ShowMessage("Send Test Message: sends the message, marked as a test, only to the subscribers you select.\n" +
                "Resend Message: sends the message again only to the subscribers you select.\n" +
                "View Subscribers: shows the service's distribution list; nothing is sent.\n" +
                "Choose none of them to send the message to all subscribers of the service.");
        }

        public void OnSelectionChange(bool bIsSelected, WebBulkRecipient oRecipient)
        {
            oRecipient.IsSelected = bIsSelected;
        }

        public void ClearSelected()
        {
            oAlertMsg.LiDistributionList.ForEach(r => r.IsSelected = false);
        }

        /// <summary>
        /// Both the upload request and the remove request get the token before they leave.
        /// </summary>
        public Task OnAttachmentUpload(UploadEventArgs args) => AddAuthorizationHeader(args);

        public Task OnAttachmentRemove(UploadEventArgs args) => AddAuthorizationHeader(args);

        /// <summary>The upload does not go through the app's HttpClient, so it carries the user's token itself.</summary>
        private async Task AddAuthorizationHeader(UploadEventArgs args)
        {
            var oTokenResult = await TokenProvider.RequestAccessToken();
            // When no token can be had, the request goes out without an Authorization header.
            if (oTokenResult.TryGetToken(out var oToken))
            {
                args.RequestHeaders["Authorization"] = "Bearer " + oToken.Value;
            }
        }

        public void OnAttachmentUploadSuccess(UploadSuccessEventArgs args)
        {
            foreach (var sName in args.Files.Select(f => f.Name))
            {
                // Removing first keeps names unique: a re-upload of a.pdf leaves one entry, and a
                // successful remove leaves none.
                oAlertMsg.LiAttachments.Remove(sName);
                if (args.Operation == UploadOperationType.Upload)
                {
                    oAlertMsg.LiAttachments.Add(sName);
                }
            }
        }

        public async Task OnAttachmentError(UploadErrorEventArgs args)
        {
            // Request may be null; then status and response text are empty.
            await ShowMessage("The attachment " + string.Join(", ", args.Files.Select(f => f.Name)) + " could not be " +
                (args.Operation == UploadOperationType.Upload ? "uploaded" : "removed") + ": " + args.Request?.Status + " " + args.Request?.ResponseText);
        }

        public async Task BtnSubmitForm()
        {
            var liMissing = new List<string>();
            // The negated comparisons treat a null id as missing, as well as zero or below.
            if (!(oAlertMsg.ServiceId > 0))
            {
                liMissing.Add("Please select the Service.");
            }
            if (!(oAlertMsg.AlertTemplateId > 0))
            {
                liMissing.Add("Please select the " + ModuleName + " Type.");
            }
            if (string.IsNullOrWhiteSpace(oAlertMsg.EmailSubject))
            {
                liMissing.Add("Please enter the Subject for Email Subscribers.");
            }
            if (oAlertMsg.IsServiceUsingTemplates && string.IsNullOrWhiteSpace(oAlertMsg.TemplateName))
            {
                liMissing.Add("Please select a SocketLabs Template.");
            }
            // Test (1) and resend (2) need a selected recipient; view (3) and a plain send do not.
            if (oAlertMsg.TestOrResendAlertInd is 1 or 2 && !oAlertMsg.LiDistributionList.Any(r => r.IsSelected))
            {
                liMissing.Add("Please select at least one subscriber to send the test or resend to.");
            }
            // All missing items are shown together in one alert, and nothing is sent.
            if (liMissing.Count > 0)
            {
                await ShowMessage(string.Join("\n", liMissing));
                return;
            }

            foreach (var oField in oAlertMsg.LiAlertTemplateDataCustomized)
            {
                // Subject and body may have been edited after the type was chosen, so their bound
                // fields get the final text before posting. Other fields keep what the user typed.
                oField.Value = oField.IsBoundToSubject == true ? oAlertMsg.EmailSubject
                    : oField.IsBoundToFormRtfBody == true ? oAlertMsg.MessageBody : oField.Value;
            }

            IsSendingAlert = true;
            try
            {
                // The server's reply text is shown whatever its status, since PostAsJsonAsync does
                // not throw on an error status.
                var oResponse = await oHttpClient.PostAsJsonAsync(ApiPaths.SendAlert, oAlertMsg);
                await ShowMessage(await oResponse.Content.ReadAsStringAsync());
            }
            catch (Exception e)
            {
                await ShowMessage("Exception - " + e.Message + " - Occurred sending the notification. Please report this issue to your systems support.");
            }
            finally
            {
                // The flag is cleared even when posting throws.
                IsSendingAlert = false;
            }
        }

        public void BtnClearForm()
        {
            // A new message drops the fields, recipients and attachment names, while the loaded
            // services remain.
            oAlertMsg = new WebAlertMessage();
            SelectedWebService = null;
            TemplateUserMessage = NoTemplatesLoadedMessage;
        }
    }
}
