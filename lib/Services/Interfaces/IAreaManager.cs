/*
 * Reads area data from a service by id: one area, a group's configuration section, a group's site
 * list, and a site's departments and areas.
 */
using System;
using System.Collections.Generic;
using HAL.Configuration;
using Workforce.CEdge.Core;

namespace Workforce.CEdge.Services.Interfaces
{
    public interface IAreaManager
    {
        /// <summary>
        /// Null when there is no such area.
        /// </summary>
        Area Retrieve(Guid id);

        IConfiguration RetrieveConfiguration(Guid groupId, string section);

        IEnumerable<Area> RetrieveSiteList(Guid groupId);

        IEnumerable<Area> RetrieveDepartments(Guid siteId);

        IEnumerable<Area> RetrieveAreaList(Guid siteId);
    }
}
