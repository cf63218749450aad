using System;
using System.Collections.Generic;
using Workforce.CEdge.Core;

namespace Workforce.CEdge.Services.Interfaces
{
    public interface IFingerprintManager
    {
        IEnumerable<Fingerprint> RetrieveFingerprints(Guid employeeId);

        /// <summary>
        /// Replaces any fingerprint the employee has for the same FingerId.
        /// </summary>
        void AddFingerprint(Guid employeeId, Fingerprint fingerprint);

        void DeleteFingerprint(Guid employeeId, int fingerId);
    }
}
