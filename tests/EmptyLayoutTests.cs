/*
 * Checks that EmptyLayout renders MudBlazor's theme, dialog, snackbar and popover providers ahead
 * of its Body, using a MudMenu as the body to prove a popover can open.
 */
using BlazorComponents.Components;
using Bunit;
using MudBlazor;
using Xunit;

namespace BlazorComponents.Tests
{
    public class EmptyLayoutTests : MudTestBase
    {
        [Fact]
        public void Renders_the_providers_then_the_body_so_a_menu_can_open()
        {
            // The body is built by hand with a RenderTreeBuilder; sequence numbers 0 to 3 identify
            // its frames.
            var cut = Ctx.Render<EmptyLayout>(p => p.Add(x => x.Body, b =>
            {
                b.OpenComponent<MudMenu>(0);
                b.AddAttribute(1, "Label", "Menu");
                b.AddAttribute(2, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(m => m.AddContent(3, "Opcion")));
                b.CloseComponent();
            }));

            cut.FindComponent<MudThemeProvider>();
            cut.FindComponent<MudDialogProvider>();
            cut.FindComponent<MudSnackbarProvider>();
            Assert.True(cut.Markup.IndexOf("mud-popover-provider") < cut.Markup.IndexOf("mud-menu"));
            // The open popover must hold the menu's child content, which only works with the
            // popover provider in place.
            cut.Find(".mud-menu button").Click();
            Assert.Contains("Opcion", cut.Find(".mud-popover-open").TextContent);
        }
    }
}
