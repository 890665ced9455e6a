/*
 * Data types for the Help/About answer and for the user's names as the client and the server see
 * them. Every string starts empty and the nested IssEmployee starts as a new instance, so a fresh
 * object has no null members.
 */
using System;

namespace ElneNor.Shared.Models
{
    public class IssHelpAbout
    {
        public string Version { get; set; } = "";
        public string ConnectionName { get; set; } = "";
        public string AppDbConnectionNoPW { get; set; } = "";
        public bool IsValidConnectionName { get; set; }
        public bool IsAppConnectionStringFromAppConfig { get; set; }
        public bool IsAppRunningInTestMode { get; set; }
        public DateTime RetrievedDts { get; set; }
        public IssEmployee IssEmployee { get; set; } = new();
    }

    public class IssEmployee
    {
        public string EmployeeUi { get; set; } = "";
        public string UserPrincipalNameClient { get; set; } = "";
        public string UserPrincipalNameServer { get; set; } = "";
    }
}
