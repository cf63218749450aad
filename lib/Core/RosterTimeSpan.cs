using System;

namespace Workforce.CEdge.Core
{
    /// <summary>
    /// A start and end time; DateTime.MinValue at either end means that time is not set yet.
    /// </summary>
    public class RosterTimeSpan
    {
        public RosterTimeSpan(DateTime start, DateTime end)
        {
            Start = start;
            End = end;
        }

        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public bool IsPaid { get; set; }

        /// <summary>
        /// End minus Start, or zero while either end is not set.
        /// </summary>
        public TimeSpan Duration
        {
            get
            {
                if (Start == DateTime.MinValue || End == DateTime.MinValue)
                {
                    return TimeSpan.Zero;
                }
                return End - Start;
            }
        }

        /// <summary>
        /// True when the two spans share some time; spans that only touch at one instant do not overlap.
        /// </summary>
        public bool Overlaps(RosterTimeSpan other)
        {
            return Start < other.End && other.Start < End;
        }
    }
}
