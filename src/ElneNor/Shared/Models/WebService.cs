/*
 * Data shapes for a service the user may notify: its alert types with their entry fields, its
 * custom templates and its recipients, plus list values and trade symbols for pickers. Strings and
 * lists start empty, so pages can read them without null checks.
 */
using System.Collections.Generic;

namespace ElneNor.Shared.Models
{
    public class WebService
    {
        public int ServiceId { get; set; }
        public string ServiceName { get; set; } = "";
        public string UiDescription { get; set; } = "";
        public string AuthorName { get; set; } = "";
        public string AuthorLastName { get; set; } = "";
        public bool IsUsingSlTemplates { get; set; }
        public bool IsAttachmentsAllowed { get; set; }
        /// <summary>
        /// Only true counts as a separate text list; IndexBase and DashboardBase treat null like
        /// false.
        /// </summary>
        public bool? IsSocketLabsUsingSeparateTextDistList { get; set; }
        public string FileNameExcelDistList { get; set; } = "";
        public List<AlertTemplate> LiAlertTemplates { get; set; } = new();
        public List<SlTemplate> LiSlTemplates { get; set; } = new();
    }

    public class AlertTemplate
    {
        public int Id { get; set; }
        public string Type { get; set; } = "";
        /// <summary>The default SocketLabs template of this alert type; may be empty.</summary>
        public string SlTemplateName { get; set; } = "";
        /// <summary>
        /// IndexBase copies these fields when an alert type is picked, so edits to the copies leave
        /// these defaults unchanged.
        /// </summary>
        public List<AlertTemplateData> LiAlertTemplateData { get; set; } = new();
    }

    public class AlertTemplateData
    {
        public string Name { get; set; } = "";
        public string Label { get; set; } = "";
        public string Placeholder { get; set; } = "";
        public string Value { get; set; } = "";
        /// <summary>
        /// Only true binds the field. IndexBase fills the subject and body from such fields and
        /// writes them back before sending.
        /// </summary>
        public bool? IsBoundToSubject { get; set; }
        public bool? IsBoundToFormRtfBody { get; set; }
    }

    public class SlTemplate
    {
        public string Name { get; set; } = "";
        public string UpdatedDateFormatted { get; set; } = "";
        public string ThumbnailUrl { get; set; } = "";
    }

    public class WebBulkRecipient
    {
        public string Email { get; set; } = "";
        public string FriendlyName { get; set; } = "";
        public bool IsTextNumber { get; set; }
        /// <summary>
        /// Set for each recipient on the page; a test or resend needs at least one selected.
        /// </summary>
        public bool IsSelected { get; set; }
    }

    public class WebListValue
    {
        public int ListValueId { get; set; }
        public string ListValue1 { get; set; } = "";
    }

    public class WebTradeSymbol
    {
        public string Symbol { get; set; } = "";
        public string SymbolName { get; set; } = "";
    }
}
