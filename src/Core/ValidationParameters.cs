using System;
using System.Collections.Generic;
using Workforce.CEdge.Core;

namespace QuaveNo.Core
{
    /// <summary>
    /// What an activity is validated and recorded with: the shift, the activity, the time and the
    /// employee's choices on the way.
    /// </summary>
    public class ValidationParameters
    {
        public ValidationParameters(RosterDetail roster, TimeAttendanceType activity)
        {
            CurrentShift = roster;
            Activity = activity;
            ClockTime = DateTime.Now;
            ManualBreaks = new SortedDictionary<int, RosterTimeSpan>();
        }

        public RosterDetail CurrentShift { get; private set; }
        public TimeAttendanceType Activity { get; private set; }
        public DateTime ClockTime { get; set; }
        public Area Area { get; set; }
        public ICode Duty { get; set; }
        public BreakPlacementSuggestion BreakPlacementSuggestion { get; set; }

        /// <summary>
        /// Breaks entered by hand, by break number.
        /// </summary>
        public SortedDictionary<int, RosterTimeSpan> ManualBreaks { get; private set; }

        public void AddManualBreak(Guid breakId, int breakNumber, RosterTimeSpan times)
        {
            ManualBreaks[breakNumber] = times;
        }
    }

    /// <summary>
    /// The break a shift is owed and where it would fit.
    /// </summary>
    public class BreakPlacementSuggestion
    {
        public int BreakNumber { get; set; }
        public DateTime StartTime { get; set; }
        public int Entitlement { get; set; }
        public bool IsPaid { get; set; }
    }
}
