using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace BlazorComponents.Components
{
    /// <summary>
    /// Layout that renders only the MudBlazor theme, dialog, snackbar and popover providers followed
    /// by the page body, with no navigation chrome.
    /// </summary>
    public class EmptyLayout : LayoutComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // Providers come before Body so dialogs, snackbars and popovers raised by the page have
            // a host to render into.
            __builder.OpenComponent<MudThemeProvider>(0);
            __builder.CloseComponent();
            __builder.AddMarkupContent(1, "\r\n");
            __builder.OpenComponent<MudDialogProvider>(2);
            __builder.CloseComponent();
            __builder.AddMarkupContent(3, "\r\n");
            __builder.OpenComponent<MudSnackbarProvider>(4);
            __builder.CloseComponent();
            __builder.OpenComponent<MudPopoverProvider>(7);
            __builder.CloseComponent();
            __builder.AddMarkupContent(5, "\r\n\r\n");
            __builder.AddContent(6, Body);
        }
    }
}
