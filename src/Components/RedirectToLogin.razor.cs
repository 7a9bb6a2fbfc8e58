using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;

namespace BlazorComponents.Components
{
    /// <summary>
    /// Sends visitors whose authentication state has no identity to the login page, keeping their
    /// current path as returnUrl.
    /// </summary>
    public class RedirectToLogin : ComponentBase
    {
        [Inject]
        private NavigationManager Navigation { get; set; }

        [CascadingParameter]
        private Task<AuthenticationState> AuthenticationStateTask { get; set; }

        protected override async Task OnInitializedAsync()
        {
            var authState = await AuthenticationStateTask;

            // Checks only for a missing identity, not IsAuthenticated; a present but
            // unauthenticated identity does not redirect.
            if (authState?.User?.Identity is null)
            {
                var returnUrl = Navigation.ToBaseRelativePath(Navigation.Uri);

                // At the app root the relative path is empty, so the returnUrl query is left off.
                if (string.IsNullOrWhiteSpace(returnUrl))
                {
                    Navigation.NavigateTo("/login", true);
                }
                else
                {
                    // The path is inserted without URL encoding, so its own query string merges
                    // into the login URL's.
                    Navigation.NavigateTo($"/login?returnUrl={returnUrl}", true);
                }
            }
        }

        /// <summary>
        /// Renders nothing; it exists only for the redirect side effect.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        { }
    }
}
