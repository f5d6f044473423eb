/*
 * Looks up a running COM object by its ProgID. OLE32 first turns the ProgID into a CLSID, and
 * OLEAUT32 then fetches the active instance registered for that CLSID. Because PreserveSig is
 * false, any failing HRESULT from these calls surfaces as an exception.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Autodesk.Map.IM.Tools
{
    public class MarshalHelper
    {
        [DllImport("OLE32", PreserveSig = false)]
        [SuppressUnmanagedCodeSecurity]
        [SecurityCritical]
        private static extern void CLSIDFromProgIDEx([MarshalAs(UnmanagedType.LPWStr)]string progId, out Guid clsid);
    
        [DllImport("OLE32", PreserveSig = false)]
        [SuppressUnmanagedCodeSecurity]
        [SecurityCritical]
        private static extern void CLSIDFromProgID([MarshalAs(UnmanagedType.LPWStr)]string progId, out Guid clsid);

        [DllImport("OLEAUT32", PreserveSig = false)]
        [SuppressUnmanagedCodeSecurity]
        [SecurityCritical]
        private static extern void GetActiveObject(ref Guid rclsid, IntPtr reserved, [MarshalAs(UnmanagedType.Interface)] out object ppunk);

        [SecurityCritical]
        public static object GetActiveObject(string progID)
        {
            Guid clsid;
            // Call CLSIDFromProgIDEx first then fall back on CLSIDFromProgID if
            // CLSIDFromProgIDEx doesn't exist. 
            try { CLSIDFromProgIDEx(progID, out clsid); }
            catch (System.Exception) { CLSIDFromProgID(progID, out clsid); }
            // If no instance of the class is currently running, this call throws instead of
            // returning null.
            GetActiveObject(ref clsid, IntPtr.Zero, out var activeObject);
            return activeObject;
        }
    }
}
