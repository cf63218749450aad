/*
 * One stored fingerprint: feature bytes, an Id and two finger numbers.
 */
using System;

namespace Workforce.CEdge.Core
{
    public class Fingerprint
    {
        public Guid Id { get; set; }
        public byte[] Features { get; set; }
        public int FingerId { get; set; }
        public int FingerMask { get; set; }
    }
}
