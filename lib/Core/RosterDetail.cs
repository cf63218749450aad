using System;

namespace Workforce.CEdge.Core
{
    /// <summary>
    /// One shift of an employee.
    /// </summary>
    public class RosterDetail : ICloneable
    {
        public Guid Id { get; set; }
        public Guid EmployeeId { get; set; }
        public DateTime RosterDetailDate { get; set; }
        public Area Area { get; set; } = new Area();
        public Guid DutyId { get; set; }

        /// <summary>
        /// The times the shift was rostered for, with its scheduled breaks.
        /// </summary>
        public RosterTimes Scheduled { get; set; } = new RosterTimes();

        /// <summary>
        /// The times actually recorded for the shift.
        /// </summary>
        public RosterTimes Actual { get; set; } = new RosterTimes();

        public bool IsClockOnStarted()
        {
            return Actual.Clock.Start != DateTime.MinValue;
        }

        public bool IsClockedOff()
        {
            return Actual.Clock.End != DateTime.MinValue;
        }

        /// <summary>
        /// Whether break number (1 to 3) has started.
        /// </summary>
        public bool IsBreakStarted(int number)
        {
            return Actual.Break(number).Start != DateTime.MinValue;
        }

        /// <summary>
        /// Whether break number (1 to 3) has ended.
        /// </summary>
        public bool IsBreakEnded(int number)
        {
            return Actual.Break(number).End != DateTime.MinValue;
        }

        /// <summary>
        /// A copy whose times can change without touching this shift; the Area is shared.
        /// </summary>
        public object Clone()
        {
            RosterDetail copy = (RosterDetail)MemberwiseClone();
            copy.Actual = Actual.Copy();
            copy.Scheduled = Scheduled.Copy();
            return copy;
        }
    }

    /// <summary>
    /// The clock-on/off span and up to three breaks of a shift. Unset times are DateTime.MinValue.
    /// </summary>
    public class RosterTimes
    {
        public RosterTimeSpan Clock { get; set; } = Unset();
        public RosterTimeSpan Break1 { get; set; } = Unset();
        public RosterTimeSpan Break2 { get; set; } = Unset();
        public RosterTimeSpan Break3 { get; set; } = Unset();

        /// <summary>
        /// Break 1, 2 or 3.
        /// </summary>
        public RosterTimeSpan Break(int number)
        {
            switch (number)
            {
                case 1: return Break1;
                case 2: return Break2;
                case 3: return Break3;
                default: throw new ArgumentOutOfRangeException("number", number, "A shift has breaks 1 to 3.");
            }
        }

        internal RosterTimes Copy()
        {
            return new RosterTimes { Clock = Copy(Clock), Break1 = Copy(Break1), Break2 = Copy(Break2), Break3 = Copy(Break3) };
        }

        private static RosterTimeSpan Copy(RosterTimeSpan span)
        {
            return new RosterTimeSpan(span.Start, span.End) { IsPaid = span.IsPaid };
        }

        private static RosterTimeSpan Unset()
        {
            return new RosterTimeSpan(DateTime.MinValue, DateTime.MinValue);
        }
    }
}
