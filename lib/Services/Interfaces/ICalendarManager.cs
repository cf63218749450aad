using System;
using System.Collections.Generic;
using Workforce.CEdge.Core;

namespace Workforce.CEdge.Services.Interfaces
{
    public interface ICalendarManager
    {
        /// <summary>
        /// Ranges overlapping start..end in which the employee may not request leave.
        /// </summary>
        IEnumerable<CalendarBlockedRange> RetrieveBlockedDatesForEmployee(Guid employeeId, DateTime start, DateTime end);

        IEnumerable<CalendarEmployee> RetrieveEmployeeCalendar(Employee employee, int month, int year);

        IEnumerable<CalendarPublic> RetrievePublicCalendar(Calendar calendar, DateTime start, DateTime end);

        /// <summary>
        /// Every calendar entry of the employee (requested, approved, denied or cancelled), for
        /// the calendar audit screen.
        /// </summary>
        IEnumerable<CalendarEmployee> RetrieveEmployeeCalendarAudit(Guid employeeId);
    }
}
