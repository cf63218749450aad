// Stands in for DPUruNet.DataResult<T> and DPUruNet.IdentifyResult of the DigitalPersona U.are.U SDK (DPUruNet.dll).
namespace DPUruNet
{
    public class DataResult<T>
    {
        internal DataResult(Constants.ResultCode resultCode, T data)
        {
            ResultCode = resultCode;
            Data = data;
        }

        public Constants.ResultCode ResultCode { get; }

        public T Data { get; }
    }

    public class IdentifyResult
    {
        internal IdentifyResult(Constants.ResultCode resultCode, int[][] indexes)
        {
            ResultCode = resultCode;
            Indexes = indexes;
        }

        public Constants.ResultCode ResultCode { get; }

        /// <summary>One entry per matching Fmd, holding its index in the list the control was given.</summary>
        public int[][] Indexes { get; }
    }
}
