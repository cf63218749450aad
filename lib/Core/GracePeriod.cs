using System;

namespace Workforce.CEdge.Core
{
    /// <summary>
    /// Rounding allowances, in minutes, for the site or area named by ReferenceId.
    /// </summary>
    public class GracePeriod
    {
        public Guid Id { get; set; }
        public GracePeriodReferenceCode ReferenceCode { get; set; }
        public Guid ReferenceId { get; set; }
        public int ClockOn { get; set; }
        public int ClockOff { get; set; }
        public int TotalLength { get; set; }
        public int StartIncrement { get; set; }
        public int EndIncrement { get; set; }
        public int BreakLengthIncrement { get; set; }
    }

    public enum GracePeriodReferenceCode
    {
        Site = 1,
        Area = 2
    }
}
