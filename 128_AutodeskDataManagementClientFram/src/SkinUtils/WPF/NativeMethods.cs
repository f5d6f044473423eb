using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Autodesk.DataManagement.Client.Framework.Forms.SkinUtils.WPF
{
    [SuppressUnmanagedCodeSecurity]
    internal static class NativeMethods
    {
        /// <summary>
        /// Frees a GDI object such as the handle of Bitmap.GetHbitmap.
        /// </summary>
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool DeleteObject(IntPtr hObject);
    }
}
