using System;

namespace Workforce.CEdge.Core
{
    /// <summary>
    /// A request to change the hours an employee is available on one day of the week, from
    /// StartTime to EndTime (dates within the current week), or all day.
    /// </summary>
    public class EmployeeAvailabilityRequest
    {
        public Guid EmployeeId { get; set; }
        public DayOfWeek DayOfWeek { get; set; }
        public bool IsFullDay { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
    }
}
