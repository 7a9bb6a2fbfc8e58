/*
 * Checks that RedirectToLogin sends a visitor who is not authorized to the login route with the
 * current relative path and query as an escaped returnUrl, omitted at the root, and leaves an
 * authorized visitor where they are.
 */
using BlazorComponents.Components;
using Bunit;
using Bunit.TestDoubles;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace BlazorComponents.Tests
{
    public class RedirectToLoginTests : MudTestBase
    {
        private NavigationManager Navigation => Ctx.Services.GetRequiredService<NavigationManager>();

        /// <summary>
        /// The path loses its leading slash and ?, = and &amp; are percent-encoded; the root gives
        /// no returnUrl at all.
        /// </summary>
        [Theory]
        [InlineData("/ventas?id=5&x=1", "http://localhost/login?returnUrl=ventas%3Fid%3D5%26x%3D1")]
        [InlineData("/", "http://localhost/login")]
        public void An_anonymous_visitor_goes_to_login_with_the_encoded_return_url(string from, string expected)
        {
            Ctx.AddAuthorization().SetNotAuthorized();
            Navigation.NavigateTo(from);

            Ctx.Render<RedirectToLogin>();

            Assert.Equal(expected, Navigation.Uri);
        }

        [Fact]
        public void A_signed_in_visitor_stays()
        {
            Ctx.AddAuthorization().SetAuthorized("ana");
            Navigation.NavigateTo("/ventas");

            Ctx.Render<RedirectToLogin>();

            Assert.Equal("http://localhost/ventas", Navigation.Uri);
        }
    }
}
