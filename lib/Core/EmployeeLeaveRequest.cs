using System;

namespace Workforce.CEdge.Core
{
    /// <summary>
    /// A request for leave from FromDateTime to ToDateTime, or the cancellation of one.
    /// </summary>
    public class EmployeeLeaveRequest
    {
        public Guid Id { get; set; }
        public Guid EmployeeId { get; set; }
        public DateTime FromDateTime { get; set; }
        public DateTime ToDateTime { get; set; }
        public bool IsCancellation { get; set; }

        /// <summary>
        /// Start and end of a part-day leave as HHmm (see DateUtilities); 0 for whole days.
        /// </summary>
        public int StartTime { get; set; }
        public int EndTime { get; set; }
        public string RequestReason { get; set; }
        public DayType DayType { get; set; }
        public DateTime RequestedDateTime { get; set; }
        public EmployeeLeaveRequestApprovalStatus ApprovalStatus { get; set; }
        public DateTime ApprovalDateTime { get; set; }
        public SecurityUser Approver { get; set; }
        public string DenialReason { get; set; }
    }

    public enum EmployeeLeaveRequestApprovalStatus
    {
        Unknown = 0,
        Requested = 1,
        Approved = 2,
        Denied = 3,
        Cancelled = 4
    }

    /// <summary>
    /// A kind of day away, such as annual leave.
    /// </summary>
    public class DayType
    {
        public Guid Id { get; set; }
        public string Description { get; set; }
        public bool IsLeave { get; set; }
    }
}
