using System;
using System.Diagnostics;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    public partial class NativeHandleImpl
    {
        /// <summary>
        /// The native object a wrapper stands for; no wrapper here is a view onto another's object, so it is
        /// the wrapper's own handle.
        /// </summary>
        public static IntPtr GetHandleFollowingView(Autodesk.Pelvotor.Api.NativeHandle obj)
        {
            return GetHandle(obj);
        }

        /// <summary>
        /// Traces the release of a native object (debug builds call it from their cleanup).
        /// </summary>
        public static void PrintNativeRelease(int pid, string action, string typeName, IntPtr handle)
        {
            Debug.WriteLine(string.Format("{0} {1} {2} 0x{3:X}", pid, action, typeName, handle.ToInt64()));
        }
    }
}

namespace Autodesk.Pelvotor.Api
{
    public abstract partial class NativeHandle
    {
        /// <summary>
        /// The process id that the release traces name.
        /// </summary>
        internal static readonly int HandlesTracePid = Process.GetCurrentProcess().Id;
    }
}
