using System;

namespace Shared.Modelos
{
    /// <summary>
    /// One audit entry of TimeLine's JSON array.
    /// </summary>
    public class Trail
    {
        public string trail_notes { get; set; }
        public string trail_workstation { get; set; }
        public string trail_system_user { get; set; }
        public DateTime trail_timemark { get; set; }
    }
}
