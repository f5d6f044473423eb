using System;
using System.Diagnostics;

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// Runs code that the host calls across its COM boundary. An exception must not cross that
    /// boundary: it is reported to the trace and goes no further.
    /// </summary>
    public static class AbortOnException
    {
        public static void CallAction(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
        }
    }
}
