// Stands in for DPUruNet.Constants of the DigitalPersona U.are.U SDK (DPUruNet.dll).
namespace DPUruNet
{
    public static class Constants
    {
        public enum ResultCode
        {
            DP_SUCCESS,
            DP_FAILURE
        }

        public enum CapturePriority
        {
            DP_PRIORITY_COOPERATIVE
        }

        public static class Formats
        {
            public enum Fmd
            {
                ISO = 1
            }
        }
    }
}
