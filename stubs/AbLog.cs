// Stand-in for the maker's AbLog library: the log interface the app calls and one implementation
// that writes each entry with its exception to the trace.
using System;
using System.Diagnostics;

namespace AbLog.Commons.Interfaces
{
    public interface ILog
    {
        void Error(string message, Exception exception);
    }
}

namespace AbLog.Commons
{
    public class TraceLog : Interfaces.ILog
    {
        public void Error(string message, Exception exception)
        {
            Trace.TraceError(DateTime.Now.ToString("s") + " " + message + " " + exception);
        }
    }
}
