/*
 * Wraps a native window handle as an IWin32Window, so it can be passed as the owner of Windows
 * Forms dialogs. When no usable handle is available, it falls back to the AutoCAD main window.
 */
using System;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Plot.Components
{
    internal class AutoCadWindowWrapper : IWin32Window
    {
        private IntPtr _hwnd;//client window handle

        public AutoCadWindowWrapper(IntPtr handle)
        {
            // A zero handle means the caller has no window of its own, so the AutoCAD main window
            // becomes the owner.
            if (IntPtr.Zero == handle)
            {
                _hwnd = Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow.Handle;
            }
            else
            {
                _hwnd = handle;
            }
        }

        /// <summary>
        /// to load parent window 
        /// </summary>
        public AutoCadWindowWrapper()
        {
            // Takes the window currently in the foreground; if PltTools reports none (zero), the
            // AutoCAD main window is used so the handle is never left zero by this constructor.
            IntPtr hwnd = PltTools.GetForegroundWindow();
            if (IntPtr.Zero != hwnd)
            {
                _hwnd = hwnd;
            }
            else
            {
                _hwnd = Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow.Handle;
            }
        }

        public IntPtr Handle
        {
            get
            {
                return _hwnd;
            }
        }
    }
}
