using System;
using System.Collections.Generic;
using Workforce.CEdge.Core;

namespace Workforce.CEdge.Services.Interfaces
{
    public interface IEmployeeManager
    {
        /// <summary>
        /// The group's employees; Guid.Empty for siteId or areaId means any site or area.
        /// </summary>
        IEnumerable<Employee> RetrieveSummaryList(Guid groupId, Guid siteId, Guid areaId, bool activeOnly);

        IEnumerable<ICode> RetrieveDuties(Guid employeeId, EmployeeClassificationDefaultReferenceType referenceType);

        IEnumerable<Area> RetrieveEmployeeAreas(Guid employeeId);

        /// <summary>
        /// The group's cards, as seen by the given security user.
        /// </summary>
        IEnumerable<EmployeeCard> RetrieveCards(Guid groupId, Guid userId);

        void AddCard(Guid groupId, Guid employeeId, string cardNumber);
    }
}
