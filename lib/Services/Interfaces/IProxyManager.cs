using System;
using Workforce.CEdge.Core;

namespace Workforce.CEdge.Services.Interfaces
{
    public interface IProxyManager
    {
        /// <summary>
        /// The kiosk's proximity reader settings, or null.
        /// </summary>
        Proxy Retrieve(Guid kioskId);
    }
}
