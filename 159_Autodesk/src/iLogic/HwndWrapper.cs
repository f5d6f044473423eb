/*
 * Wraps a raw window handle in IWin32Window, so that Windows Forms calls that take an owner window
 * can use it.
 */
using System;

namespace iLogic
{
    [Serializable]
    public class HwndWrapper : System.Windows.Forms.IWin32Window
    {
        public HwndWrapper(IntPtr hWnd)
        {
            m_hWnd = hWnd;
        }

        public HwndWrapper(int hWnd)
        {
            m_hWnd = (IntPtr)hWnd;
        }

        private IntPtr m_hWnd;
        public IntPtr Handle
        {
            get { return m_hWnd; }
        }
    }
}
