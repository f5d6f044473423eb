using System;
using System.Runtime.InteropServices;

namespace Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls
{
    /// <summary>
    /// The header of a native control notification (WM_NOTIFY) that the themed plot library tree
    /// reads to tell custom draw notifications from the others; its layout must match the native one.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct NMHDR
    {
        public IntPtr hwndFrom;
        public IntPtr idFrom;
        public int code;
    }
}
