using System;
using Workforce.CEdge.Services.Interfaces;

namespace Workforce.CEdge.Services.Commands
{
    /// <summary>
    /// Fetches the area AreaId from HQ (the "REST" IAreaManager). Not ok when HQ fails or has no
    /// such area.
    /// </summary>
    public class RetrieveArea
    {
        public Guid AreaId { get; set; }

        public CommandResult Result { get; private set; }

        public CommandResult Execute()
        {
            try
            {
                var area = IoC.Resolve<IAreaManager>("REST").Retrieve(AreaId);
                Result = new CommandResult(area != null, area);
            }
            catch (Exception)
            {
                Result = new CommandResult(false, null);
            }
            return Result;
        }
    }
}
