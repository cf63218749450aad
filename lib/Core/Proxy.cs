/*
 * Groups the reader's port, speed, framing, parity and buffer settings as plain integers, tied to
 * a kiosk by KioskId; no value is range-checked here.
 */
using System;

namespace Workforce.CEdge.Core
{
    /// <summary>
    /// Serial settings of a kiosk's proximity reader.
    /// </summary>
    public class Proxy
    {
        public Guid KioskId { get; set; }
        public int Port { get; set; }
        public int BaudRate { get; set; }
        public int DataBit { get; set; }
        public int StopBit { get; set; }
        public int Timeout { get; set; }
        public int RXBufferThreshold { get; set; }
        public int Parity { get; set; }
    }
}
