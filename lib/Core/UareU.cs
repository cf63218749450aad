using System;

namespace Workforce.CEdge.Core
{
    /// <summary>
    /// Fingerprint reader settings of a kiosk.
    /// </summary>
    public class UareU
    {
        public Guid Id { get; set; }
        public int Far { get; set; }
        public int Threshold { get; set; }
        public int ImageDpi { get; set; }
        public int MinutiaCount { get; set; }
        public Guid KioskId { get; set; }
    }
}
