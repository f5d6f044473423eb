using System;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    public partial class NativeHandleImpl
    {
        /// <summary>
        /// Reads the zero-terminated ASCII string at the given native address; zero gives null.
        /// </summary>
        public static string MarshalFromAscii(long address)
        {
            return Marshal.PtrToStringAnsi(new IntPtr(address));
        }
    }
}
