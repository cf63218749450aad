/*
 * Lists a group's kiosks and reads a kiosk's configuration; the kiosk controller's connection
 * check calls RetrieveListByGroup.
 */
using System;
using System.Collections.Generic;
using HAL.Configuration;
using Workforce.CEdge.Core;

namespace Workforce.CEdge.Services.Interfaces
{
    public interface IKioskManager
    {
        IEnumerable<Kiosk> RetrieveListByGroup(Guid groupId);

        IConfiguration RetrieveKioskConfiguration(Kiosk kiosk);
    }
}
