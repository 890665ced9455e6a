using ElneNor.Shared.Models;

namespace ElneNor.Client.Services.Authentication
{
    /// <summary>
    /// What the client keeps of the signed-in user and of the server's Help/About answer.
    /// </summary>
    public static class AppConstants
    {
        public static IssHelpAbout ServerHelpAbout { get; set; }
        public static IssEmployee ClientEmployee { get; set; } = new IssEmployee();
    }
}
