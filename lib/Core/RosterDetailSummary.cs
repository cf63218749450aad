using System;

namespace Workforce.CEdge.Core
{
    /// <summary>
    /// One shift as the roster screens and slips show it. Unset times are DateTime.MinValue.
    /// </summary>
    public class RosterDetailSummary
    {
        public DateTime RosterDetailDate { get; set; }
        public string Area { get; set; }
        public string Duty { get; set; }
        public RosterTimeSpan Clock { get; set; } = new RosterTimeSpan(DateTime.MinValue, DateTime.MinValue);
        public RosterTimeSpan Break1 { get; set; } = new RosterTimeSpan(DateTime.MinValue, DateTime.MinValue);
        public RosterTimeSpan Break2 { get; set; } = new RosterTimeSpan(DateTime.MinValue, DateTime.MinValue);
        public RosterTimeSpan Break3 { get; set; } = new RosterTimeSpan(DateTime.MinValue, DateTime.MinValue);
        public bool UntilRequired { get; set; }

        /// <summary>
        /// Worked length in minutes.
        /// </summary>
        public int ShiftLength { get; set; }
        public bool IsApproved { get; set; }
    }
}
