using System.Collections.Generic;
using Workforce.CEdge.Core;

namespace Workforce.CEdge.Services.Interfaces
{
    public interface IDayTypeManager
    {
        /// <summary>
        /// The day types an employee can request leave as (IsLeave set).
        /// </summary>
        IEnumerable<DayType> RetrieveLeaveTypes();
    }
}
