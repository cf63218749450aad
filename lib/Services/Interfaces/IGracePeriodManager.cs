/*
 * Returns the grace periods, taking no filter of any kind.
 */
using System.Collections.Generic;
using Workforce.CEdge.Core;

namespace Workforce.CEdge.Services.Interfaces
{
    public interface IGracePeriodManager
    {
        IEnumerable<GracePeriod> RetrieveList();
    }
}
