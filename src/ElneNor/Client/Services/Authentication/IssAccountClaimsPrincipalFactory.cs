/*
 * Builds the signed-in user's claims principal as the base factory does. When that user is
 * authenticated, it replaces the shared AppConstants.ClientEmployee with one filled from the name
 * and preferred_username claims.
 */
using ElneNor.Shared.Models;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication.Internal;
using System.Security.Claims;
using System.Threading.Tasks;

namespace ElneNor.Client.Services.Authentication
{
    /// <summary>
    /// Fills <see cref="AppConstants.ClientEmployee"/> from the signed-in user.
    /// </summary>
    public class IssAccountClaimsPrincipalFactory : AccountClaimsPrincipalFactory<RemoteUserAccount>
    {
        public IssAccountClaimsPrincipalFactory(IAccessTokenProviderAccessor accessor) : base(accessor)
        {
        }

        public override async ValueTask<ClaimsPrincipal> CreateUserAsync(RemoteUserAccount account, RemoteAuthenticationUserOptions options)
        {
            var user = await base.CreateUserAsync(account, options);
            // An unauthenticated principal leaves ClientEmployee as it was. A missing claim
            // becomes an empty string, and UserPrincipalNameServer is left empty here.
            if (user.Identity?.IsAuthenticated == true)
            {
                AppConstants.ClientEmployee = new IssEmployee
                {
                    EmployeeUi = user.FindFirst("name")?.Value ?? "",
                    UserPrincipalNameClient = user.FindFirst("preferred_username")?.Value ?? ""
                };
            }
            return user;
        }
    }
}
