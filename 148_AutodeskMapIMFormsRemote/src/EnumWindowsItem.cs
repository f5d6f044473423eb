using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Autodesk.Map.IM.Forms.Remote
{
    /// <summary>
    /// One window found by EnumWindows: its handle, caption and the channel marks set on it.
    /// </summary>
    internal class EnumWindowsItem
    {
        private readonly IntPtr m_hWnd;

        private static class UnManagedMethods
        {
            [DllImport("user32", CharSet = CharSet.Auto)]
            public static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int cch);

            [DllImport("user32", CharSet = CharSet.Auto)]
            public static extern int GetWindowTextLength(IntPtr hWnd);

            [DllImport("user32", CharSet = CharSet.Auto)]
            public static extern IntPtr GetProp(IntPtr hWnd, string lpString);
        }

        public EnumWindowsItem(IntPtr hWnd)
        {
            m_hWnd = hWnd;
        }

        public IntPtr Handle
        {
            get { return m_hWnd; }
        }

        public string Text
        {
            get
            {
                StringBuilder text = new StringBuilder(UnManagedMethods.GetWindowTextLength(m_hWnd) + 1);
                UnManagedMethods.GetWindowText(m_hWnd, text, text.Capacity);
                return text.ToString();
            }
        }

        /// <summary>
        /// True when a CopyDataChannel of this name is registered on the window.
        /// </summary>
        public bool HasChannel(string channelName)
        {
            return UnManagedMethods.GetProp(m_hWnd, channelName) != IntPtr.Zero;
        }
    }
}
