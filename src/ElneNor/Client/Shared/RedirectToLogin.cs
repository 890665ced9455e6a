using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;

namespace ElneNor.Client.Shared
{
    /// <summary>
    /// Sends a signed-out user to the sign-in page, and back to where they were afterwards.
    /// </summary>
    public class RedirectToLogin : ComponentBase
    {
        [Inject]
        protected NavigationManager Navigation { get; set; }

        protected override void OnInitialized()
        {
            Navigation.NavigateToLogin("authentication/login");
        }
    }
}
