/*
 * Renders a MudBlazor table for a list of items from a list of column definitions, building the
 * whole render tree in code: header cells, row cells, an empty-state text and a custom pager. Each
 * row cell is a reflected property value, a custom cell delegate, a switch, or operation buttons
 * and menus. Paging state is held in RowsPerPage, _totalPages and the last PaginationChange built.
 * CalculatePages recomputes the page count on every parameter set and every page-size change.
 * Page-size changes, finished filter edits and pager clicks lead to a PaginationChange passed to
 * GetPage, and a pager click also moves the inner table through the reference captured during
 * rendering.
 */
using BlazorComponents.Contracts;
using BlazorComponents.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BlazorComponents.Components
{
    /// <summary>
    /// Property columns are read by reflection on each item's runtime type, so T itself need not
    /// expose them statically.
    /// </summary>
    public class DynamicTable<T> : ComponentBase
    {
        /// <summary>
        /// Set by the reference capture in BuildRenderTree, so it is null until the first render;
        /// PageChanged uses it to move the table to the chosen page.
        /// </summary>
        private MudTable<T> _mudTable;

        /// <summary>
        /// Runs on every parameter update, so the filter wiring is reapplied each time and the page
        /// count follows new Data, TotalRows or RowsPerPage values.
        /// </summary>
        protected override void OnParametersSet()
        {
            if (Filter is not null)
            {
                // The filter only fires OnDebounceIntervalElapsed 300 ms after the last keystroke,
                // so typing does not request a page per character.
                // MudBlazor keeps it in its own parameter state, so it is handed through the field's
                // parameters.
                this.Filter.SetParametersAsync(ParameterView.FromDictionary(new Dictionary<string, object> { ["DebounceInterval"] = 300d }));
                // Restores the filter text from the last PaginationChange this table built when the
                // field has none, so a re-render keeps what the user had searched.
                this.Filter.Value ??= paginationChange.Filtro;
                // Assigning the property replaces any earlier callback, so repeated parameter sets
                // do not stack handlers.
                this.Filter.OnDebounceIntervalElapsed = EventCallback.Factory.Create<string>(this, this.OnDebounceIntervalElapsed);
            }


            // BuildPager reads _totalPages as the pager's Count, so this must run after new Data
            // or TotalRows arrive.
            CalculatePages();
        }

        /// <summary>
        /// A finished filter edit is treated like a page-size change with the same size: it resets
        /// to the first page and, under server loading, sends the new filter text.
        /// </summary>
        private void OnDebounceIntervalElapsed()
        {
            RowsPerPageChanged(RowsPerPage);
        }

        /// <summary>
        /// Passed to MudTable as Items; when ServerLoading is off, its count is what CalculatePages
        /// divides into pages.
        /// </summary>
        [Parameter] public List<T> Data { get; set; }

        /// <summary>
        /// Also overwritten by RowsPerPageChanged when the user picks a size in the pager's select.
        /// </summary>
        [Parameter]
        public int RowsPerPage { get; set; } = 5;

        /// <summary>
        /// Sizes offered in the pager's select, in this order.
        /// </summary>
        [Parameter]
        public int[] PageSizeOptions { get; set; } = new[] { 5, 10, 15, 20, 25 };

        /// <summary>
        /// Counts toward the page total only when ServerLoading is set; it is also echoed back as
        /// Total in each PaginationChange.
        /// </summary>
        [Parameter]
        public int TotalRows { get; set; }

        /// <summary>
        /// A text field rendered elsewhere; this component does not render it, it only sets its
        /// debounce and its callback.
        /// </summary>
        [Parameter]
        public MudTextField<string> Filter { get; set; }

        /// <summary>
        /// Makes CalculatePages use TotalRows instead of Data's count, and makes page-size changes
        /// and filter edits request data through GetPage.
        /// </summary>
        [Parameter]
        public bool ServerLoading { get; set; }

        /// <summary>
        /// Each entry becomes one header cell and one cell per row, in list order; a null list
        /// makes BuildHeader and BuildRow throw.
        /// </summary>
        [Parameter]
        public List<ColumnSource<T>> ColumnDefs { get; set; }

        /// <summary>
        /// Starts at 1 so the pager shows one page before the first successful calculation.
        /// </summary>
        int _totalPages = 1;

        /// <summary>
        /// The last request built; OnParametersSet reads its Filtro to restore the filter text.
        /// </summary>
        private PaginationChange paginationChange = new PaginationChange();

        /// <summary>
        /// The task returned by InvokeAsync is not awaited where this is called, so rendering goes
        /// on with the current Data while the parent's handler runs.
        /// </summary>
        [Parameter] public EventCallback<PaginationChange> GetPage { get; set; }


        /// <summary>
        /// The returned delegate reads the named property by reflection on the runtime type, and
        /// GetValue throws if the property name does not exist.
        /// </summary>
        private Func<T, object> GetFunc(string property) => (x)=> x.GetType().GetProperty(property).GetValue(x);

        /// <summary>
        /// Reached from the page-size select and from the filter debounce; the page count is
        /// recomputed before the request so the pager already reflects the new size.
        /// </summary>
        private void RowsPerPageChanged(int rowsPerPage)
        {
            RowsPerPage = rowsPerPage;
            CalculatePages();
            if (ServerLoading)
            {
                // Pagina is 1-based, as the pager's index that PageChanged passes.
                paginationChange = new PaginationChange()
                {
                    Pagina = 1,
                    Tamanio = RowsPerPage,
                    Filtro = this.Filter?.Value,
                    Total = TotalRows
                };
                // Example: with TotalRows 42 and a new size of 10, the request is page 1, size 10,
                // total 42, and CalculatePages has already set 5 pages.
                GetPage.InvokeAsync(paginationChange);
            }
            // Forces a rerender so the table and pager pick up the new RowsPerPage and
            // _totalPages.
            StateHasChanged();
        }

        /// <summary>
        /// Like RowsPerPageChanged, this PaginationChange carries the Filtro; the request is
        /// sent whether or not ServerLoading is set.
        /// </summary>
        private void PageChanged(int index)
        {

            paginationChange = new PaginationChange()
            {
                Pagina = index,
                Tamanio = RowsPerPage,
                Filtro = this.Filter?.Value,
                Total = TotalRows
            };
            GetPage.InvokeAsync(paginationChange);
            // MudTable pages are 0-based, so the pager index is reduced by one; selecting page 3
            // navigates the table to index 2.
            _mudTable.NavigateTo(index - 1);
        }

        /// <summary>
        /// Uses integer ceiling division: 23 rows at 5 per page gives (23 + 4) / 5 = 5 pages, and 0
        /// rows gives 0 pages.
        /// </summary>
        private void CalculatePages()
        {
            // Null Data counts as no rows; any exception, such as a RowsPerPage of 0, is swallowed
            // and the previous _totalPages value stays in use.
            try
            {
                //Si la tabla se controla con servidor el total de rows es por base
                if (ServerLoading is true)
                    _totalPages = (TotalRows + RowsPerPage - 1) / RowsPerPage;
                else
                    _totalPages = ((Data?.Count() ?? 0) + RowsPerPage - 1) / RowsPerPage;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Sequence numbers are constants grouped by fragment: header 10 to 29, rows 30 to 73,
        /// empty text 74 to 77, pager 78 to 115, and the reference capture 116.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTable<T>>(0);
            builder.AddAttribute(1, "RowsPerPage", RowsPerPage);
            builder.AddAttribute(2, "Items", Data);
            builder.AddAttribute(3, "Hover", true);
            builder.AddAttribute(4, "SortLabel", "Sort By");
            builder.AddAttribute(5, "Class", "mt-5");
            builder.AddAttribute(6, "Dense", true);
            builder.AddAttribute(7, "Striped", true);
            builder.AddAttribute(8, "Bordered", true);
            builder.AddAttribute(9, "HeaderContent", (RenderFragment)BuildHeader);
            // RowTemplate receives each item and returns a fragment that lays out that item's
            // cells.
            builder.AddAttribute(30, "RowTemplate", (RenderFragment<T>)(context => row => BuildRow(row, context)));
            builder.AddAttribute(74, "NoRecordsContent", (RenderFragment)BuildNoRecords);
            builder.AddAttribute(78, "PagerContent", (RenderFragment)BuildPager);
            builder.AddComponentReferenceCapture(116, reference => _mudTable = (MudTable<T>)reference);
            builder.CloseComponent();
        }

        private void BuildHeader(RenderTreeBuilder builder)
        {
            foreach (var column in ColumnDefs)
            {
                // Columns with a toggle, or with no DefaultSort value, get a plain header; every
                // column gets exactly one header cell, so headers stay aligned with the row cells.
                if (column.Toogle == null && column.DefaultSort.HasValue)
                {
                    // DefaultSort true gives Ascending; otherwise DefaultSortDesc true gives
                    // Descending, and anything else gives None; DefaultSort false with
                    // DefaultSortDesc true yields Descending.
                    BuildSortableHeader(builder, 10, column, column.DefaultSort == true ? SortDirection.Ascending
                        : column.DefaultSortDesc == true ? SortDirection.Descending : SortDirection.None);
                }
                else
                {
                    // This header shows only HeaderName, with no sort label.
                    builder.OpenComponent<MudTh>(26);
                    builder.AddAttribute(27, "Class", column.HeaderClass);
                    builder.AddAttribute(28, "ChildContent", (RenderFragment)(header => header.AddContent(29, column.HeaderName)));
                    builder.CloseComponent();
                }
            }
        }

        /// <summary>
        /// Every child frame is numbered relative to sequence (10..17).
        /// </summary>
        private void BuildSortableHeader(RenderTreeBuilder builder, int sequence, ColumnSource<T> column, SortDirection direction)
        {
            builder.OpenComponent<MudTh>(sequence);
            builder.AddAttribute(sequence + 1, "Class", column.HeaderClass);
            builder.AddAttribute(sequence + 2, "ChildContent", (RenderFragment)(header =>
            {
                header.OpenComponent<MudTableSortLabel<T>>(sequence + 3);
                header.AddAttribute(sequence + 4, "InitialDirection", direction);
                // Sorting keys on the property named by Definition, read by reflection for each
                // row.
                header.AddAttribute(sequence + 5, "SortBy", GetFunc(column.Definition));
                header.AddAttribute(sequence + 6, "ChildContent", (RenderFragment)(label => label.AddContent(sequence + 7, column.HeaderName)));
                header.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Picks one cell kind per column, in priority order: operations, then toggle, then the
        /// reflected property when Cell is null, then the Cell delegate.
        /// </summary>
        private void BuildRow(RenderTreeBuilder builder, T context)
        {
            foreach (var column in ColumnDefs)
            {
                if (column.Operations != null)
                {
                    builder.OpenComponent<MudTd>(31);
                    builder.AddAttribute(32, "Class", column.ContentClass);
                    builder.AddAttribute(33, "ChildContent", (RenderFragment)(cell => BuildOperations(cell, column, context)));
                    builder.CloseComponent();
                }
                else if (column.Toogle != null)
                {
                    builder.OpenComponent<MudTd>(57);
                    builder.AddAttribute(58, "Style", "text-align:center");
                    builder.AddAttribute(59, "ChildContent", (RenderFragment)(cell =>
                    {
                        cell.OpenComponent<MudSwitch<bool>>(60);
                        // The switch's state is read from Toogle.Value for this row item on each
                        // render.
                        cell.AddAttribute(61, "Value", column.Toogle.Value.Invoke(context));
                        // The switch does not change its own Value; the action must update
                        // the item so the next Value read reflects the change.
                        cell.AddAttribute(62, "ValueChanged", EventCallback.Factory.Create<bool>(this, (bool value) => column.Toogle.Action.Invoke(context, value)));
                        cell.AddAttribute(63, "Color", Color.Primary);
                        cell.CloseComponent();
                    }));
                    builder.CloseComponent();
                }
                else if (column.Cell == null)
                {
                    builder.OpenComponent<MudTd>(64);
                    builder.AddAttribute(65, "Class", column.ContentClass);
                    builder.AddAttribute(66, "DataLabel", column.HeaderName);
                    // Reads the Definition property on the item's runtime type; an unknown name
                    // makes GetProperty return null, and the GetValue call then throws.
                    builder.AddAttribute(67, "ChildContent", (RenderFragment)(cell => cell.AddContent(68, context.GetType().GetProperty(column.Definition).GetValue(context, null))));
                    builder.CloseComponent();
                }
                else
                {
                    builder.OpenComponent<MudTd>(69);
                    builder.AddAttribute(70, "Class", column.ContentClass);
                    builder.AddAttribute(71, "DataLabel", column.HeaderName);
                    // Whatever Cell returns for the item is added as the cell's content.
                    builder.AddAttribute(72, "ChildContent", (RenderFragment)(cell => cell.AddContent(73, column.Cell.Invoke(context))));
                    builder.CloseComponent();
                }
            }
        }

        /// <summary>
        /// Plain operations become tooltip icon buttons, shown unless HideCondition returns true
        /// for the item; menu operations become a tooltip-wrapped menu listing MoreOptions, and
        /// HideCondition is not checked for them.
        /// </summary>
        private void BuildOperations(RenderTreeBuilder builder, ColumnSource<T> column, T context)
        {
            foreach (var operation in column.Operations)
            {
                if (operation.IsMoreOptions == false)
                {
                    if (operation.HideCondition == null || !operation.HideCondition.Invoke(context))
                    {
                        builder.OpenComponent<MudTooltip>(34);
                        builder.AddAttribute(35, "Text", operation.ToolTip);
                        builder.AddAttribute(36, "ChildContent", (RenderFragment)(tooltip =>
                        {
                            tooltip.OpenComponent<MudIconButton>(37);
                            tooltip.AddAttribute(38, "Color", operation.Color);
                            tooltip.AddAttribute(39, "Size", Size.Small);
                            tooltip.AddAttribute(40, "Icon", operation.Icon);
                            // The lambda captures this iteration's operation and the row item, so
                            // each button acts on its own operation and item.
                            tooltip.AddAttribute(41, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => operation.Action.Invoke(context)));
                            tooltip.CloseComponent();
                        }));
                        builder.CloseComponent();
                    }
                }
                else
                {
                    builder.OpenComponent<MudTooltip>(42);
                    builder.AddAttribute(43, "Text", "Más Acciones");
                    builder.AddAttribute(44, "ChildContent", (RenderFragment)(tooltip =>
                    {
                        tooltip.OpenComponent<MudMenu>(45);
                        tooltip.AddAttribute(46, "Icon", operation.Icon);
                        tooltip.AddAttribute(47, "Color", operation.Color);
                        tooltip.AddAttribute(48, "Label", operation.ToolTip);
                        tooltip.AddAttribute(49, "ChildContent", (RenderFragment)(menu =>
                        {
                            // Each MoreOptions entry becomes a menu item with its own icon and
                            // label, sharing the parent operation's color and acting on the row
                            // item.
                            foreach (var operationChild in operation.MoreOptions)
                            {
                                menu.OpenComponent<MudMenuItem>(50);
                                menu.AddAttribute(51, "IconColor", operation.Color);
                                menu.AddAttribute(52, "IconSize", Size.Small);
                                menu.AddAttribute(53, "Icon", operationChild.Icon);
                                menu.AddAttribute(54, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => operationChild.Action.Invoke(context)));
                                menu.AddAttribute(55, "ChildContent", (RenderFragment)(item => item.AddContent(56, operationChild.Label)));
                                menu.CloseComponent();
                            }
                        }));
                        tooltip.CloseComponent();
                    }));
                    builder.CloseComponent();
                }
            }
        }

        private void BuildNoRecords(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudText>(75);
            builder.AddAttribute(76, "ChildContent", (RenderFragment)(text => text.AddContent(77, "No se encontró información")));
            builder.CloseComponent();
        }

        /// <summary>
        /// Lays out, right-aligned, a size label and a size select that are hidden at small
        /// breakpoints and below, then the numbered pager.
        /// </summary>
        private void BuildPager(RenderTreeBuilder builder)
        {
            builder.OpenElement(79, "div");
            builder.AddAttribute(80, "class", "d-flex justify-end align-content-center align-center");

            builder.OpenComponent<MudHidden>(81);
            builder.AddAttribute(82, "Breakpoint", Breakpoint.SmAndDown);
            builder.AddAttribute(83, "ChildContent", (RenderFragment)(hidden =>
            {
                hidden.OpenElement(84, "div");
                hidden.AddAttribute(85, "class", "align-content-center align-center mr-2 mt-1");
                hidden.OpenComponent<MudText>(86);
                hidden.AddAttribute(87, "Typo", Typo.body2);
                hidden.AddAttribute(88, "Class", "d-inline mt-2");
                hidden.AddAttribute(89, "ChildContent", (RenderFragment)(text => text.AddContent(90, "Registros por página")));
                hidden.CloseComponent();
                hidden.CloseElement();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudHidden>(92);
            builder.AddAttribute(93, "Breakpoint", Breakpoint.SmAndDown);
            builder.AddAttribute(94, "ChildContent", (RenderFragment)(hidden =>
            {
                hidden.OpenElement(95, "div");
                hidden.AddAttribute(96, "class", "align-content-center align-center");
                hidden.OpenComponent<MudSelect<int>>(97);
                hidden.AddAttribute(98, "Class", "d-inline mt-0 mb-3");
                hidden.AddAttribute(99, "Style", "width:50px!important");
                hidden.AddAttribute(100, "Value", RowsPerPage);
                hidden.AddAttribute(101, "Dense", true);
                // A chosen size goes through RowsPerPageChanged, which resets to page 1 when
                // ServerLoading is set.
                hidden.AddAttribute(102, "ValueChanged", EventCallback.Factory.Create<int>(this, RowsPerPageChanged));
                hidden.AddAttribute(103, "ChildContent", (RenderFragment)(select =>
                {
                    foreach (int size in PageSizeOptions)
                    {
                        select.OpenComponent<MudSelectItem<int>>(104);
                        select.AddAttribute(105, "Value", size);
                        select.CloseComponent();
                    }
                }));
                hidden.CloseComponent();
                hidden.CloseElement();
            }));
            builder.CloseComponent();

            builder.OpenElement(107, "div");
            builder.AddAttribute(108, "class", "mr-2 mb-2 align-content-center align-center");
            builder.OpenComponent<MudPagination>(109);
            builder.AddAttribute(110, "ShowFirstButton", true);
            builder.AddAttribute(111, "ShowLastButton", true);
            builder.AddAttribute(112, "MiddleCount", 1);
            builder.AddAttribute(113, "Count", _totalPages);
            // Pager selections go to PageChanged, which requests the page through GetPage whether
            // or not ServerLoading is set.
            builder.AddAttribute(114, "SelectedChanged", EventCallback.Factory.Create<int>(this, PageChanged));
            builder.AddAttribute(115, "Class", "mt-4");
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
        }
    }
}
