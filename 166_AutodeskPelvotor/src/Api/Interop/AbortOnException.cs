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

        public delegate TResult Func2<T1, T2, TResult>(T1 arg1, T2 arg2);

        /// <summary>
        /// The form that returns a value: an exception is reported to the trace in the same way, and
        /// the default value is returned.
        /// </summary>
        public static TResult CallFunc<T1, T2, TResult>(Func2<T1, T2, TResult> func, T1 arg1, T2 arg2)
        {
            try
            {
                return func(arg1, arg2);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
                return default(TResult);
            }
        }
    }
}
