using System.Collections.Generic;

namespace ElneNor.Shared.Models
{
    /// <summary>
    /// The message that the Notify Subscribers page fills and the server sends.
    /// </summary>
    public class WebAlertMessage
    {
        public int? ServiceId { get; set; }
        public int? AlertTemplateId { get; set; }
        /// <summary>1 Send Test Message, 2 Resend Message, 3 View Subscribers; null for a plain send.</summary>
        public int? TestOrResendAlertInd { get; set; }
        public bool IsServiceUsingTemplates { get; set; }
        public bool IsAttachmentsAllowed { get; set; }
        public bool IsServiceSendingASeparateTextMsg { get; set; }
        public bool IsTextingEnabledOverride { get; set; }
        public bool IsEntryFieldsVisible { get; set; }
        public bool IsMessageBodyVisible { get; set; }
        public string EmailSubject { get; set; } = "";
        public string MessageBody { get; set; } = "";
        public string TextSubject { get; set; } = "";
        public string TextMessage { get; set; } = "";
        public string TemplateName { get; set; } = "";
        public string MailingId { get; set; } = "";
        public string SymbolNameDisp { get; set; } = "";
        public string EditorHeight { get; set; } = "300px";
        public int FieldCount { get; set; }
        public List<AlertTemplateData> LiAlertTemplateDataCustomized { get; set; } = new();
        public List<WebBulkRecipient> LiDistributionList { get; set; } = new();
        /// <summary>Names of the uploaded attachments.</summary>
        public List<string> LiAttachments { get; set; } = new();
    }
}
