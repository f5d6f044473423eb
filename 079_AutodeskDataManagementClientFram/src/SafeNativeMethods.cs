/*
 * Declares a Windows interop call to StrCmpLogicalW, which compares strings treating digit runs as
 * numbers.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Autodesk.DataManagement.Client.Framework
{
    [SuppressUnmanagedCodeSecurity]
    internal static class SafeNativeMethods
    {
        /// <summary>
        /// Returns negative, zero or positive as psz1 sorts before, with or after psz2.
        /// </summary>
        [
        DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
        public static extern int StrCmpLogicalW(String psz1, String psz2);
    }
}
