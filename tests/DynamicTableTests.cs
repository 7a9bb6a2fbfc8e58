/*
 * Checks DynamicTable<Row> through bUnit: headers and cells built from ColumnSource definitions,
 * sorting, the toggle column, operation buttons and menus, client and server paging, the debounced
 * filter and the empty message. Every table goes through RenderTable, which first renders a
 * MudPopoverProvider because menus and select lists open in popovers rendered there, not inside
 * the table. ChoosePage and ChoosePageSize then drive the pagination buttons and the rows-per-page
 * select the way a user clicks them.
 */
using BlazorComponents.Components;
using BlazorComponents.Contracts;
using BlazorComponents.Models;
using Bunit;
using MudBlazor;
using MudBlazor.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Button = AngleSharp.Dom.IElement;

namespace BlazorComponents.Tests
{
    public class DynamicTableTests : MudTestBase
    {
        public class Row
        {
            public string Name { get; set; }
            public int Age { get; set; }
            public bool Active { get; set; }
        }

        /// <summary>
        /// Rows are named n1, n2 and so on, with Age equal to that index and Active false, so names
        /// reveal order and Age 1 marks the first row.
        /// </summary>
        private static List<Row> Rows(int count) =>
            Enumerable.Range(1, count).Select(i => new Row { Name = $"n{i}", Age = i }).ToList();

        private static ColumnSource<Row> NameColumn(bool? sort = null) =>
            new() { HeaderName = "Nombre", Definition = nameof(Row.Name), DefaultSort = sort };

        /// <summary>
        /// Set by the last RenderTable call; open menus and selects are searched in it rather than
        /// in the table markup.
        /// </summary>
        private IRenderedComponent<MudPopoverProvider> popovers;

        private IRenderedComponent<DynamicTable<Row>> RenderTable(List<ColumnSource<Row>> columns,
            Action<ComponentParameterCollectionBuilder<DynamicTable<Row>>> parameters)
        {
            popovers = Ctx.Render<MudPopoverProvider>();
            return Ctx.Render<DynamicTable<Row>>(p => { p.Add(x => x.ColumnDefs, columns); parameters(p); });
        }

        /// <summary>
        /// Text of the first cell of each body row, used to check row order after sorting and
        /// paging.
        /// </summary>
        private static string[] FirstCells(IRenderedComponent<DynamicTable<Row>> cut) =>
            cut.FindAll("tbody tr").Select(r => r.QuerySelector("td").TextContent).ToArray();

        /// <summary>
        /// Reports an Xl viewport to each MudHidden so content it hides on smaller screens renders;
        /// each notification runs on the renderer's dispatcher and is waited for synchronously.
        /// </summary>
        private static void ReportWideScreen(IRenderedComponent<DynamicTable<Row>> cut)
        {
            foreach (var hidden in cut.FindComponents<MudHidden>())
                cut.InvokeAsync(() => ((IBrowserViewportObserver)hidden.Instance).NotifyBrowserViewportChangeAsync(
                    new BrowserViewportEventArgs(Guid.Empty, new BrowserWindowSize { Width = 1920, Height = 1080 }, Breakpoint.Xl, true))).Wait();
        }

        /// <summary>
        /// Clicks the pagination button labelled with the page number; First throws if no such
        /// button is shown.
        /// </summary>
        private static void ChoosePage(IRenderedComponent<DynamicTable<Row>> cut, int page) =>
            cut.FindAll(".mud-pagination-item button").First(b => b.TextContent.Trim() == page.ToString()).Click();

        /// <summary>
        /// Reports a wide screen first, then opens the rows-per-page select and clicks the size in
        /// the popover list.
        /// </summary>
        private void ChoosePageSize(IRenderedComponent<DynamicTable<Row>> cut, int size)
        {
            ReportWideScreen(cut);
            cut.Find(".mud-table-pagination .mud-select .mud-input-control").Click();
            popovers.FindAll(".mud-popover-open .mud-list-item").First(i => i.TextContent.Trim() == size.ToString()).Click();
        }

        [Fact]
        public void Renders_a_row_per_item_and_one_header_per_column_in_order()
        {
            // One column of each kind: a property named by Definition, a Cell delegate and a
            // Toogle switch.
            var columns = new List<ColumnSource<Row>>
            {
                NameColumn(false),
                new() { HeaderName = "Edad", Definition = nameof(Row.Age), DefaultSort = true, DefaultSortDesc = true },
                new() { HeaderName = "Etiqueta", Cell = r => "<" + r.Name + ">" },
                new() { HeaderName = "Activo", Toogle = new() { Value = r => r.Active, Action = (r, v) => { } } },
            };
            var cut = RenderTable(columns, p => p.Add(x => x.Data, Rows(3)));

            Assert.Equal(new[] { "Nombre", "Edad", "Etiqueta", "Activo" }, cut.FindAll("thead th").Select(h => h.TextContent.Trim()));
            var rows = cut.FindAll("tbody tr");
            Assert.Equal(3, rows.Count);
            // The fourth cell holds the switch, so only three are compared; the Cell output shows
            // as the literal text <n1>, not as markup.
            Assert.Equal(new[] { "n1", "1", "<n1>" }, rows[0].QuerySelectorAll("td").Take(3).Select(c => c.TextContent));
        }

        [Fact]
        public void A_click_on_a_sort_label_reorders_the_rows()
        {
            // Unordered names: with DefaultSort false the rows first keep their given order.
            var data = new List<Row> { new() { Name = "b" }, new() { Name = "c" }, new() { Name = "a" } };
            var cut = RenderTable(new() { NameColumn(false) }, p => p.Add(x => x.Data, data));
            Assert.Equal(new[] { "b", "c", "a" }, FirstCells(cut));

            cut.Find(".mud-table-sort-label").Click();

            Assert.Equal(new[] { "a", "b", "c" }, FirstCells(cut));
        }

        [Fact]
        public void The_toggle_shows_the_value_and_switching_calls_the_action()
        {
            var data = Rows(2);
            // Only the second row is active, so the two switches must show different values.
            data[1].Active = true;
            (Row row, bool value)? called = null;
            var column = new ColumnSource<Row> { HeaderName = "Activo", Toogle = new() { Value = r => r.Active, Action = (r, v) => called = (r, v) } };
            var cut = RenderTable(new() { column }, p => p.Add(x => x.Data, data));

            var switches = cut.FindComponents<MudSwitch<bool>>();
            Assert.Equal(new[] { false, true }, switches.Select(s => s.Instance.Value));

            // Changing the first switch should call Action with its row and the new value.
            switches[0].Find("input").Change(true);

            Assert.Equal((data[0], true), called);
        }

        [Fact]
        public void Operations_render_visible_buttons_and_a_menu_whose_items_call_their_actions()
        {
            var calls = new List<string>();
            var column = new ColumnSource<Row>
            {
                HeaderName = "Acciones",
                Operations = new()
                {
                    new() { ToolTip = "Editar", Icon = Icons.Material.Filled.Edit, Action = r => calls.Add("edit " + r.Name) },
                    new() { ToolTip = "Borrar", Icon = Icons.Material.Filled.Delete, HideCondition = r => r.Age == 1, Action = r => calls.Add("del " + r.Name) },
                    new() { IsMoreOptions = true, ToolTip = "Más", Icon = Icons.Material.Filled.MoreVert, Color = Color.Secondary,
                        MoreOptions = new() { new() { Label = "Detalle", Icon = Icons.Material.Filled.Info, Action = r => calls.Add("detail " + r.Name) } } },
                },
            };
            var cut = RenderTable(new() { column }, p => p.Add(x => x.Data, Rows(2)));

            // Buttons outside a .mud-menu are the plain operations: row 0 has Age 1, so Borrar is
            // hidden and one remains, while row 1 shows both.
            Button[] OperationButtons(int row) => cut.FindAll("tbody tr")[row].QuerySelectorAll("button").Where(b => b.Closest(".mud-menu") == null).ToArray();
            Assert.Single(OperationButtons(0));
            Assert.Equal(2, OperationButtons(1).Length);

            OperationButtons(1)[1].Click();
            cut.FindAll("tbody tr")[1].QuerySelector(".mud-menu button").Click();
            // The menu item's icon takes the operation's Color, Secondary, at small size.
            Assert.NotNull(popovers.Find(".mud-popover-open .mud-list-item .mud-secondary-text.mud-icon-size-small"));
            popovers.Find(".mud-popover-open .mud-list-item").Click();

            // Editar was never clicked, so only the delete and detail calls are recorded, both for
            // n2.
            Assert.Equal(new[] { "del n2", "detail n2" }, calls);
        }

        [Fact]
        public void Client_paging_counts_pages_from_data_and_follows_page_and_size_choices()
        {
            var cut = RenderTable(new() { NameColumn() }, p => p.Add(x => x.Data, Rows(12)));
            // Twelve rows at the default size of five give three pages: 5, 5 and 2.
            Assert.Equal(3, cut.FindComponent<MudPagination>().Instance.Count);

            ChoosePage(cut, 2);
            Assert.Equal(new[] { "n6", "n7", "n8", "n9", "n10" }, FirstCells(cut));

            ChoosePageSize(cut, 10);
            // After the size change the first ten rows show, so the table is back on page 1.
            cut.WaitForAssertion(() => Assert.Equal(Enumerable.Range(1, 10).Select(i => $"n{i}"), FirstCells(cut)));
        }

        [Fact]
        public void Server_paging_counts_pages_from_TotalRows_and_raises_GetPage()
        {
            var requests = new List<PaginationChange>();
            var cut = RenderTable(new() { NameColumn() }, p => p.Add(x => x.Data, Rows(5)).Add(x => x.ServerLoading, true).Add(x => x.TotalRows, 23).Add(x => x.GetPage, requests.Add));
            // TotalRows, not the five Data rows, sets the count: 23 rows at size 5 is 4.6, rounded
            // up to 5 pages.
            Assert.Equal(5, cut.FindComponent<MudPagination>().Instance.Count);

            ChoosePage(cut, 3);
            ChoosePageSize(cut, 10);

            // Page 3 raises (3, 5, 23); the new size raises (1, 10, 23), so a size change restarts
            // at page 1.
            cut.WaitForAssertion(() => Assert.Equal(new[] { (3, 5, 23), (1, 10, 23) }, requests.Select(r => (r.Pagina, r.Tamanio, r.Total))));
            Assert.Equal(3, cut.FindComponent<MudPagination>().Instance.Count);
        }

        [Fact]
        public void Typing_in_the_filter_requests_the_first_page_with_the_text_after_the_debounce()
        {
            var requests = new List<PaginationChange>();
            var filter = Ctx.Render<MudTextField<string>>();
            var cut = RenderTable(new() { NameColumn() }, p => p.Add(x => x.Data, Rows(5)).Add(x => x.ServerLoading, true)
                .Add(x => x.TotalRows, 23).Add(x => x.Filter, filter.Instance).Add(x => x.GetPage, requests.Add));

            filter.Find("input").Input("n1");
            // The input event has fired, but nothing is requested before the debounce delay
            // passes.
            Assert.Empty(requests);
            cut.WaitForAssertion(() => Assert.Single(requests), TimeSpan.FromSeconds(2));
            // A filter request restarts at page 1 with the current size of 5.
            Assert.Equal((1, 5, "n1"), (requests[0].Pagina, requests[0].Tamanio, requests[0].Filtro));

            // A later render must keep the typed text in the field.
            cut.Render();
            Assert.Equal("n1", filter.Instance.Value);
            ChoosePage(cut, 2);
            // Paging after filtering carries the filter text in each request.
            Assert.Equal((2, "n1"), (requests[1].Pagina, requests[1].Filtro));

            var clientFilter = Ctx.Render<MudTextField<string>>();
            // Without ServerLoading no GetPage is given; the field must still keep its text after
            // the debounce and a re-render.
            var client = RenderTable(new() { NameColumn() }, p => p.Add(x => x.Data, Rows(5)).Add(x => x.Filter, clientFilter.Instance));
            clientFilter.Find("input").Input("n2");
            clientFilter.WaitForAssertion(() => Assert.Equal("n2", clientFilter.Instance.Value), TimeSpan.FromSeconds(2));
            client.Render();
            Assert.Equal("n2", clientFilter.Instance.Value);
        }

        [Fact]
        public void Without_rows_it_says_no_information_was_found()
        {
            var cut = RenderTable(new() { NameColumn() }, p => p.Add(x => x.Data, new List<Row>()));

            Assert.Contains("No se encontró información", cut.Markup);
        }
    }
}
