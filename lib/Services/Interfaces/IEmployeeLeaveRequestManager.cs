using System;
using System.Collections.Generic;
using Workforce.CEdge.Core;

namespace Workforce.CEdge.Services.Interfaces
{
    public interface IEmployeeLeaveRequestManager
    {
        IEnumerable<EmployeeLeaveRequest> RetrieveLeaveRequests(Guid employeeId);

        /// <summary>
        /// Stores a request for request.EmployeeId; one with IsCancellation set asks to cancel
        /// that employee's leave from FromDateTime to ToDateTime.
        /// </summary>
        void AddLeaveRequest(EmployeeLeaveRequest request);

        /// <summary>
        /// False when there is no such request open to cancel.
        /// </summary>
        bool CancelLeaveRequest(Guid requestId);
    }
}
