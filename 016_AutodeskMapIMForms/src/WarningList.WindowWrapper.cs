using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.Forms
{
    public partial class WarningList
    {
        /// <summary>
        /// A wrapper for our main window, in order to provide an IWin32Window wrapper
        /// </summary>
        private partial class WindowWrapper : IWin32Window
        {
            private readonly nint mMainWindowHandle;

            /// <summary>
            /// Lets a raw handle be passed wherever Windows Forms expects an IWin32Window owner.
            /// </summary>
            public WindowWrapper(nint mainWindowHandle)
            {
                mMainWindowHandle = mainWindowHandle;
            }

            public nint Handle => mMainWindowHandle;
        }
    }
}
