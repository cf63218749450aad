/*
 * Lets callers submit one employee availability request to the implementing service.
 */
using Workforce.CEdge.Core;

namespace Workforce.CEdge.Services.Interfaces
{
    public interface IEmployeeAvailabilityManager
    {
        void AddAvailabilityRequest(EmployeeAvailabilityRequest request);
    }
}
