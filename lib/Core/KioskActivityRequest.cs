using System;

namespace Workforce.CEdge.Core
{
    /// <summary>
    /// One clock or break activity recorded at a kiosk, as sent to HQ or queued while offline.
    /// </summary>
    public class KioskActivityRequest
    {
        public Guid Id { get; set; }
        public Guid KioskId { get; set; }
        public DateTime ActivityTime { get; set; }
        public TimeAttendanceType ActivityType { get; set; }
        public Guid RosterDetailId { get; set; }
        public Guid AuthorisingId { get; set; }
        public Guid EmployeeId { get; set; }
        public Guid AreaId { get; set; }
        public bool IsBreakPaid { get; set; }
        public Guid DutyCodeId { get; set; }
    }
}
