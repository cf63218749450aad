using System;
using Workforce.CEdge.Core;

namespace Workforce.CEdge.Services.Interfaces
{
    public interface IUareuManager
    {
        /// <summary>
        /// The kiosk's fingerprint reader settings, or null.
        /// </summary>
        UareU RetrieveKioskUareU(Guid kioskId);
    }
}
