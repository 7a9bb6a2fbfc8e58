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
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Providers come before Body so dialogs, snackbars and popovers raised by the page have
            // a host to render into.
            builder.OpenComponent<MudThemeProvider>(0);
            builder.CloseComponent();
            builder.AddMarkupContent(1, "\r\n");
            builder.OpenComponent<MudDialogProvider>(2);
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\r\n");
            builder.OpenComponent<MudSnackbarProvider>(4);
            builder.CloseComponent();
            builder.OpenComponent<MudPopoverProvider>(5);
            builder.CloseComponent();
            builder.AddMarkupContent(6, "\r\n\r\n");
            builder.AddContent(7, Body);
        }
    }
}
