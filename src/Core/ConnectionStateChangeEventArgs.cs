using System;

namespace QuaveNo.Core
{
    /// <summary>
    /// Carries the kiosk's new connection state.
    /// </summary>
    public class ConnectionStateChangeEventArgs : EventArgs
    {
        public ConnectionStateChangeEventArgs(bool isOnline)
        {
            IsOnline = isOnline;
        }

        public bool IsOnline { get; private set; }
    }
}
