using System.Collections.Generic;
using Workforce.CEdge.Core;

namespace Workforce.CEdge.Services.Interfaces
{
    public interface ISecurityUserManager
    {
        /// <summary>
        /// Every user, each with its full Group (including AccessKey).
        /// </summary>
        IEnumerable<SecurityUser> RetrieveList();
    }
}
