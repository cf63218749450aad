/*
 * Process-wide static state: a timestamp and the proxy-reader-enabled flag.
 */
using System;

namespace QuaveNo
{
    public class Globals
    {
        public static DateTime gTimeStamp;
        public static Boolean gProxyEnabled;
    }
}
