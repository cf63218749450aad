using System;

namespace Workforce.CEdge.Core
{
    /// <summary>
    /// A public-holiday calendar, named by its Id.
    /// </summary>
    public class Calendar
    {
        public Calendar(Guid id)
        {
            Id = id;
        }

        public Guid Id { get; private set; }
    }

    /// <summary>
    /// One day of an employee's calendar.
    /// </summary>
    public class CalendarEmployee
    {
        public DateTime CalendarDate { get; set; }
        public string UserComments { get; set; }
        public CalendarCategory Category { get; set; } = new CalendarCategory();
        public CalendarNotAvailable NotAvailable { get; set; } = new CalendarNotAvailable();
        public bool IsRequested { get; set; }
        public bool IsCancelled { get; set; }
        public EmployeeLeaveRequestApprovalStatus Status { get; set; }
    }

    /// <summary>
    /// A colour category for calendar days; Id Guid.Empty means none.
    /// </summary>
    public class CalendarCategory
    {
        public Guid Id { get; set; }

        /// <summary>
        /// An ARGB value, as Color.ToArgb gives.
        /// </summary>
        public int Colour { get; set; }
    }

    /// <summary>
    /// When an employee is away on a calendar day.
    /// </summary>
    public class CalendarNotAvailable
    {
        public DayType DayType { get; set; } = new DayType();
        public bool IsFullDay { get; set; }

        /// <summary>
        /// Start of a part-day absence as HHmm; 0 when there is none.
        /// </summary>
        public int StartTime { get; set; }
    }

    public class CalendarPublic
    {
        public DateTime CalendarDate { get; set; }
        public PublicDayType DayTypeCode { get; set; }
        public string Description { get; set; }
    }

    public enum PublicDayType
    {
        Holiday = 0,
        Working = 1
    }

    /// <summary>
    /// Days, StartDate to EndDate inclusive, on which leave cannot be requested.
    /// </summary>
    public class CalendarBlockedRange
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
