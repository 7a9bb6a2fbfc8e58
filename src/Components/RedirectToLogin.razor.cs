using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;

namespace BlazorComponents.Components
{
    /// <summary>
    /// Sends visitors who are not signed in to the login page, keeping their current path and
    /// query, encoded, as returnUrl.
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

            // A missing identity and an unauthenticated one both redirect.
            if (authState?.User?.Identity is null || !authState.User.Identity.IsAuthenticated)
            {
                var returnUrl = Navigation.ToBaseRelativePath(Navigation.Uri);

                // At the app root the relative path is empty, so the returnUrl query is left off.
                if (string.IsNullOrWhiteSpace(returnUrl))
                {
                    Navigation.NavigateTo("/login", true);
                }
                else
                {
                    // The path is encoded, so its own query string stays inside returnUrl.
                    Navigation.NavigateTo($"/login?returnUrl={Uri.EscapeDataString(returnUrl)}", true);
                }
            }
        }

        /// <summary>
        /// Renders nothing; it exists only for the redirect side effect.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        { }
    }
}
