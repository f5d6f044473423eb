/*
 * Sequential-layout copy of the Win32 NMHDR header that begins every WM_NOTIFY payload.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    [StructLayout(LayoutKind.Sequential)]
    internal struct NMHDR
    {
        public IntPtr hwndFrom;
        public int idFrom;
        public int code;
    }
}
