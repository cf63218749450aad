/*
 * Reads the site targets that belong to one group, by group id.
 */
using System;
using System.Collections.Generic;
using Workforce.CEdge.Core;

namespace Workforce.CEdge.Services.Interfaces
{
    public interface ISiteTargetReader
    {
        IEnumerable<SiteTarget> RetrieveList(Guid groupId);
    }
}
