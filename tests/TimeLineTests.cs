/*
 * Checks that TimeLine parses its trail JSON string into entries and shows each one's notes, its
 * workstation and user joined by " - ", and its timestamp as day/month/year with 24-hour time; a
 * null trail renders no entries.
 */
using BlazorComponents.Components;
using Bunit;
using Xunit;

namespace BlazorComponents.Tests
{
    public class TimeLineTests : MudTestBase
    {
        [Fact]
        public void Renders_one_entry_per_trail_with_notes_station_user_and_time()
        {
            var json = "[{\"trail_notes\":\"Alta\",\"trail_workstation\":\"PC1\",\"trail_system_user\":\"ana\",\"trail_timemark\":\"2026-03-05T14:07:09\"}," +
                       "{\"trail_notes\":\"Baja\",\"trail_workstation\":\"PC2\",\"trail_system_user\":\"luis\",\"trail_timemark\":\"2026-11-30T08:00:01\"}]";

            var cut = Ctx.Render<TimeLine>(p => p.Add(x => x.trail, json));

            var items = cut.FindAll(".mud-timeline-item");
            Assert.Equal(2, items.Count);
            Assert.Contains("Alta", items[0].TextContent);
            Assert.Contains("PC1 - ana", items[0].TextContent);
            // Day comes before month: the 05 here is the day from the JSON timemark.
            Assert.Contains("05/03/2026 14:07:09", items[0].TextContent);
            Assert.Contains("Baja", items[1].TextContent);
            Assert.Contains("PC2 - luis", items[1].TextContent);
            Assert.Contains("30/11/2026 08:00:01", items[1].TextContent);

            // Re-rendering with null clears the list instead of failing.
            cut.Render(p => p.Add(x => x.trail, null));
            Assert.Empty(cut.FindAll(".mud-timeline-item"));
        }
    }
}
