using System;
using System.Collections.Generic;
using Workforce.CEdge.Core;

namespace Workforce.CEdge.Services.Interfaces
{
    public interface IRosterManager
    {
        /// <summary>
        /// The employee's shifts at the site that are under way or open to clock on at the given time.
        /// </summary>
        IEnumerable<RosterDetail> RetrieveCurrentShifts(Guid employeeId, Guid siteId, DateTime at);

        /// <summary>
        /// The employee's shifts in the week ending weekEnding, scheduled or actual.
        /// </summary>
        IEnumerable<RosterDetailSummary> RetrieveRosterSummary(Guid employeeId, DateTime weekEnding, bool isScheduled);

        /// <summary>
        /// The week endings in which the employee has rosters.
        /// </summary>
        IEnumerable<DateTime> RetrieveRosterWeekEndings(Guid employeeId);

        /// <summary>
        /// Records the activity on its roster (request.RosterDetailId, or a new one when empty)
        /// and returns that roster as it now is.
        /// </summary>
        RosterDetail RecordActivity(KioskActivityRequest request);
    }
}
