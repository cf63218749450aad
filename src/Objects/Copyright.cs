using System;

namespace QuaveNo.Objects
{
    public static class Copyright
    {
        public static string Current
        {
            // The year comes from the local clock on each read and is never cached.
            get { return string.Format("Copyright {0} Northwind Systems Pty Ltd. All rights reserved.", DateTime.Now.Year); }
        }
    }
}
