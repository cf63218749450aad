// Stands in for zkemkeeper.CZKEM, the ZK attendance terminal's COM object. Punch plays a user punching in.
using System;

namespace zkemkeeper
{
    public class CZKEM
    {
        private string mAddress;

        public event _IZKEMEvents_OnAttTransactionExEventHandler OnAttTransactionEx;

        public bool Connect_Net(string address, int port)
        {
            mAddress = address;
            return true;
        }

        public void Disconnect()
        {
            mAddress = null;
        }

        public bool RegEvent(int machineNumber, int eventMask)
        {
            return mAddress != null;
        }

        /// <summary>Raises OnAttTransactionEx as the terminal does for a punch; nothing while disconnected.</summary>
        public void Punch(string enrollNumber, int attState, DateTime time)
        {
            if (mAddress != null)
            {
                OnAttTransactionEx?.Invoke(enrollNumber, 0, attState, 0, time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second, 0);
            }
        }
    }
}
