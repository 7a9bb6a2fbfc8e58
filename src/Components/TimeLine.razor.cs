/*
 * Renders a right-positioned MudBlazor timeline from trail entries received as a JSON string. The
 * trail parameter deserializes into a private list. The render pass draws one timeline item per
 * entry, showing the notes, the workstation with the user, and the timestamp. When the list is
 * null, nothing is drawn.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Newtonsoft.Json;
using Shared.Modelos;
using System.Collections.Generic;

namespace BlazorComponents.Components
{
    public class TimeLine : ComponentBase
    {
        [Parameter]
        public string Title { get; set; } = "Dynamic Component";

        /// <summary>
        /// Backing list for the trail parameter.
        /// </summary>
        private List<Trail> trails { get; set; }

        [Parameter]
        public string trail
        {
            get
            {
                // Reading trail returns the current list serialized again, not the exact string
                // that was passed in.
                return JsonConvert.SerializeObject(trails);
            }
            set
            {
                // A null string or a literal "null" yields a null list, and then nothing is rendered;
                // malformed JSON is not guarded here.
                trails = value is null ? null : JsonConvert.DeserializeObject<List<Trail>>(value);
            }
        }

        /// <summary>
        /// Each timeline item has three text lines: notes in button typography, then workstation
        /// and user joined by " - ", then the timestamp in secondary text.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (trails != null)
            {
                builder.OpenComponent<MudTimeline>(0);
                builder.AddAttribute(1, "Class", "mx-3");
                builder.AddAttribute(2, "TimelinePosition", TimelinePosition.Right);
                builder.AddAttribute(3, "ChildContent", (RenderFragment)(timeline =>
                {
                    foreach (var item in trails)
                    {
                        timeline.OpenComponent<MudTimelineItem>(4);
                        timeline.AddAttribute(5, "Color", Color.Primary);
                        timeline.AddAttribute(6, "ChildContent", (RenderFragment)(entry =>
                        {
                            entry.OpenComponent<MudText>(7);
                            entry.AddAttribute(8, "Typo", Typo.button);
                            entry.AddAttribute(9, "ChildContent", (RenderFragment)(text => text.AddContent(10, item.trail_notes)));
                            entry.CloseComponent();

                            entry.OpenComponent<MudText>(12);
                            entry.AddAttribute(13, "Typo", Typo.body2);
                            entry.AddAttribute(14, "Class", "mud-text-secondary");
                            entry.AddAttribute(15, "ChildContent", (RenderFragment)(text =>
                            {
                                text.AddContent(16, item.trail_workstation);
                                text.AddContent(17, " - ");
                                text.AddContent(18, item.trail_system_user);
                            }));
                            entry.CloseComponent();

                            entry.OpenComponent<MudText>(20);
                            entry.AddAttribute(21, "Typo", Typo.body2);
                            entry.AddAttribute(22, "Class", "mud-text-secondary");
                            // The timestamp is formatted as two-digit day, month and four-digit
                            // year, followed by 24-hour time to the second.
                            entry.AddAttribute(23, "ChildContent", (RenderFragment)(text => text.AddContent(24, item.trail_timemark.ToString("dd/MM/yyyy HH:mm:ss"))));
                            entry.CloseComponent();
                        }));
                        timeline.CloseComponent();
                    }
                }));
                builder.CloseComponent();
            }
        }
    }
}
