/*
 * Checks MainContainer's card header, content order and drawer. The header shows a back button
 * that navigates to BackRoute, or the Icono when BackRoute is empty. Filters render above Content,
 * and setting Open shows the drawer with its title and content, a single page dim layer and a
 * close button wired to OnCloseDrawer.
 */
using BlazorComponents.Components;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using Xunit;

namespace BlazorComponents.Tests
{
    public class MainContainerTests : MudTestBase
    {
        [Fact]
        public void The_back_button_navigates_to_BackRoute_and_without_one_the_icon_shows()
        {
            var cut = Ctx.Render<MainContainer>(p => p.Add(x => x.Titulo, "Clientes").Add(x => x.BackRoute, "/clientes"));
            cut.Find(".mud-card-header button").Click();
            // Relative routes resolve against the test host's base address.
            Assert.Equal("http://localhost/clientes", Ctx.Services.GetRequiredService<NavigationManager>().Uri);

            cut.Render(p => p.Add(x => x.BackRoute, "").Add(x => x.Icono, Icons.Material.Filled.People));
            Assert.Empty(cut.FindAll(".mud-card-header button"));
            Assert.Equal(Icons.Material.Filled.People, cut.FindComponent<MudIcon>().Instance.Icon);
            Assert.Contains("Clientes", cut.Find(".mud-card-header h5").TextContent);
        }

        [Fact]
        public void Filters_render_before_Content_in_the_card()
        {
            var cut = Ctx.Render<MainContainer>(p => p
                .Add(x => x.Filters, "<p id=\"filters\"></p>")
                .Add(x => x.Content, "<p id=\"content\"></p>"));

            var card = cut.Find(".mud-card-content").InnerHtml;
            // Also requires filters to be present, since IndexOf returns -1 when missing and -1
            // would pass the order check alone.
            Assert.True(card.IndexOf("filters") < card.IndexOf("content") && card.IndexOf("filters") >= 0);
        }

        [Fact]
        public void The_open_drawer_has_the_page_dim_layer_only_and_its_button_raises_OnCloseDrawer()
        {
            var closed = false;
            var cut = Ctx.Render<MainContainer>(p => p
                .Add(x => x.TituloDrawer, "Historial")
                .Add(x => x.DrawerContent, "<p id=\"drawer\"></p>")
                .Add(x => x.OnCloseDrawer, () => closed = true));
            // While the drawer is closed there is no dim layer.
            Assert.Empty(cut.FindAll(".ui-overlay-c"));

            cut.Render(p => p.Add(x => x.Open, true));
            Assert.Single(cut.FindAll(".ui-overlay-c"));
            // The drawer must not add MudBlazor's own overlay; only the .ui-overlay-c layer dims
            // the page.
            Assert.Empty(cut.FindAll(".mud-overlay"));
            var drawer = cut.Find(".mud-drawer");
            Assert.Contains("mud-drawer--open", drawer.ClassName);
            Assert.Contains("Historial", drawer.TextContent);
            Assert.NotNull(drawer.QuerySelector("#drawer"));

            // The drawer header's button closes it through the callback.
            drawer.QuerySelector(".mud-drawer-header button").Click();
            Assert.True(closed);
        }
    }
}
