// Stands in for DPUruNet.Fmd (fingerprint template) of the DigitalPersona U.are.U SDK (DPUruNet.dll).
namespace DPUruNet
{
    public class Fmd
    {
        public Fmd(byte[] bytes, int format, string version)
        {
            Bytes = bytes;
            Format = format;
            Version = version;
        }

        public byte[] Bytes { get; }

        public int Format { get; }

        public string Version { get; }
    }
}
