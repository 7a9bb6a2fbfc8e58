/*
 * Builds a page frame: a primary-coloured band, a card whose header shows either an icon or a back
 * button beside Titulo and whose body holds Filters then Content, and an end-anchored temporary
 * drawer for DrawerContent. Open drives both the drawer and a full-screen dimming div, and the
 * drawer writes its changes back into Open. Closing through the drawer's own arrow is left to
 * OnCloseDrawer, so the parent decides whether Open becomes false.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace BlazorComponents.Components
{
    public class MainContainer : ComponentBase
    {
        /// <summary>
        /// Sequence numbers are fixed literals tied to each call's place in the tree; the renderer
        /// diffs by them, so they must stay unique and unchanged per position, including inside the
        /// nested fragments.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<div style=\"background-color:var(--mud-palette-primary); height:104px;color:white\"></div>\r\n    ");
            builder.OpenElement(1, "div");
            // The band above is 104px tall, so a -114px top margin starts this div 10px above the
            // band's top, letting the card overlap the coloured strip.
            builder.AddAttribute(2, "style", "margin-top:-114px;height: calc(100vh - 80px);");
            builder.AddAttribute(3, "class", "animate__flash");
            builder.OpenComponent<MudCard>(4);
            builder.AddAttribute(5, "Class", "m-4");
            // Horizontal overflow scrolls inside the card rather than widening the page.
            builder.AddAttribute(6, "Style", "height: calc(100vh - 108px); overflow-x:auto");
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<MudCardHeader>(8);
                card.AddAttribute(9, "Class", "pb-0");
                card.AddAttribute(10, "ChildContent", (RenderFragment)(header =>
                {
                    // A null, empty or whitespace BackRoute shows the Icono icon; any other value
                    // replaces it with a back-arrow button, so the two never appear together.
                    if (string.IsNullOrWhiteSpace(BackRoute))
                    {
                        header.OpenComponent<MudIcon>(11);
                        header.AddAttribute(12, "Icon", Icono);
                        header.AddAttribute(13, "Class", "mr-2");
                        header.AddAttribute(14, "Size", Size.Medium);
                        header.CloseComponent();
                    }
                    else
                    {
                        header.OpenComponent<MudIconButton>(15);
                        header.AddAttribute(16, "Color", Color.Dark);
                        header.AddAttribute(17, "Icon", Icons.Material.Filled.ArrowBack);
                        // The handler navigates to BackRoute with forceLoad and replace both
                        // false, so the client router handles it and a new history entry is added.
                        header.AddAttribute(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Navigation.NavigateTo(BackRoute, false, false)));
                        header.CloseComponent();
                    }
                    header.OpenElement(19, "h5");
                    header.AddAttribute(20, "class", "mt-2");
                    header.AddContent(21, Titulo);
                    header.CloseElement();
                }));
                card.CloseComponent();
                card.AddMarkupContent(22, "\r\n        ");
                card.OpenComponent<MudCardContent>(23);
                card.AddAttribute(24, "Class", "pt-2 px-4 pb-4");
                card.AddAttribute(25, "ChildContent", (RenderFragment)(content =>
                {
                    // Filters render before Content in the same card body; either may be null, and
                    // a null fragment is skipped.
                    if (Filters != null)
                    {
                        content.AddContent(26, Filters);
                    }
                    if (Content != null)
                    {
                        content.AddContent(27, Content);
                    }
                }));
                card.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
            // The drawer's built-in overlay is turned off below, so this fixed half-transparent
            // div, styled at the end of the tree, dims the page whenever Open is true.
            if (Open)
            {
                builder.AddMarkupContent(28, "<div class=\"ui-overlay-c\" style=\"elevation:0\"></div>");
            }
            builder.OpenComponent<MudDrawer>(29);
            builder.AddAttribute(30, "Anchor", Anchor.End);
            builder.AddAttribute(31, "Elevation", 1);
            builder.AddAttribute(32, "Overlay", false);
            builder.AddAttribute(33, "Variant", DrawerVariant.Temporary);
            builder.AddAttribute(34, "Width", DrawerSize);
            builder.AddAttribute(35, "Style", "margin-top:64px!important");
            builder.AddAttribute(36, "Open", Open);
            // OpenChanged only updates this component's own Open so the drawer and overlay follow
            // on the next render; no callback reaches the parent, and a later parameter set from
            // the parent overwrites the value.
            builder.AddAttribute(37, "OpenChanged", EventCallback.Factory.Create<bool>(this, value => Open = value));
            builder.AddAttribute(38, "ChildContent", (RenderFragment)(drawer =>
            {
                drawer.OpenComponent<MudDrawerHeader>(39);
                drawer.AddAttribute(40, "Class", "ml-0 pl-0");
                drawer.AddAttribute(41, "ChildContent", (RenderFragment)(drawerHeader =>
                {
                    drawerHeader.OpenComponent<MudText>(42);
                    drawerHeader.AddAttribute(43, "Typo", Typo.h6);
                    drawerHeader.AddAttribute(44, "ChildContent", (RenderFragment)(title =>
                    {
                        title.OpenComponent<MudIconButton>(45);
                        title.AddAttribute(46, "Color", Color.Dark);
                        title.AddAttribute(47, "Icon", Icons.Material.Filled.ArrowBack);
                        // The arrow raises OnCloseDrawer with the default bool, false, and does
                        // not change Open here; Open stays as it was unless the parent's handler
                        // passes a new value back in.
                        title.AddAttribute(48, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnCloseDrawer.InvokeAsync()));
                        title.CloseComponent();
                        title.AddMarkupContent(49, "\r\n            ");
                        title.AddContent(50, TituloDrawer);
                    }));
                    drawerHeader.CloseComponent();
                }));
                drawer.CloseComponent();
                drawer.AddMarkupContent(51, "\r\n    ");
                drawer.OpenComponent<MudDrawerContainer>(52);
                drawer.AddAttribute(53, "Style", "padding-bottom:80px");
                drawer.AddAttribute(54, "ChildContent", (RenderFragment)(container =>
                {
                    // An absent DrawerContent leaves the container empty, with only its 80px
                    // bottom padding.
                    if (DrawerContent != null)
                    {
                        container.AddContent(55, DrawerContent);
                    }
                }));
                drawer.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(56, "\r\n");
            builder.AddMarkupContent(57, "<style>\r\n    .ui-overlay-c {\r\n        background: rgba(0, 0, 0, 0.5);\r\n        position: fixed;\r\n        width: 100%;\r\n        height: 100%;\r\n        top: 0;\r\n        left: 0;\r\n        text-align: center;\r\n    }\r\n</style>");
        }

        [Parameter]
        public RenderFragment Content { get; set; }

        [Parameter]
        public RenderFragment Filters { get; set; }

        [Parameter]
        public RenderFragment DrawerContent { get; set; }

        [Parameter]
        public string BackRoute { get; set; } = string.Empty;

        [Parameter]
        public string Titulo { get; set; } = string.Empty;

        [Parameter]
        public string TituloDrawer { get; set; } = string.Empty;

        [Parameter]
        public string Icono { get; set; } = string.Empty;

        [Parameter]
        public bool Open { get; set; }

        /// <summary>
        /// Passed straight to the drawer's Width, so it must be a CSS length string such as the
        /// default 350px.
        /// </summary>
        [Parameter]
        public string DrawerSize { get; set; } = "350px";

        [Parameter]
        public EventCallback<bool> OnCloseDrawer { get; set; }

        [Inject]
        NavigationManager Navigation { get; set; }
    }
}
