/*
 * Describes a DynamicTable column and the per-row controls it can carry: a bound toggle switch and
 * action buttons, some of which open a menu of further options. All row behavior is supplied as
 * delegates that receive the row item.
 */
using MudBlazor;
using System;
using System.Collections.Generic;

namespace BlazorComponents.Contracts
{
    /// <summary>
    /// One DynamicTable column: a property read by name (Definition), or a Cell delegate, a
    /// toggle, or a set of operations.
    /// </summary>
    public class ColumnSource<T>
    {
        public string HeaderName { get; set; }
        public string HeaderClass { get; set; }
        public string ContentClass { get; set; }
        public string Definition { get; set; }
        public bool? DefaultSort { get; set; }
        public bool? DefaultSortDesc { get; set; }
        public Func<T, object> Cell { get; set; }
        public ToogleSource<T> Toogle { get; set; }
        public List<OperationSource<T>> Operations { get; set; }
    }

    public class ToogleSource<T>
    {
        public Func<T, bool> Value { get; set; }
        public Action<T, bool> Action { get; set; }
    }

    public class OperationSource<T>
    {
        /// <summary>
        /// When set, the operation renders as a menu whose items come from MoreOptions, and Color
        /// tints the item icons.
        /// </summary>
        public bool IsMoreOptions { get; set; }
        /// <summary>
        /// When it returns true for a row, that row gets no button for this operation, as the tests
        /// show for Age 1.
        /// </summary>
        public Func<T, bool> HideCondition { get; set; }
        public string ToolTip { get; set; }
        public Color Color { get; set; }
        public string Icon { get; set; }
        public Action<T> Action { get; set; }
        public List<MoreOptionSource<T>> MoreOptions { get; set; }
    }

    public class MoreOptionSource<T>
    {
        public string Icon { get; set; }
        public string Label { get; set; }
        public Action<T> Action { get; set; }
    }
}
