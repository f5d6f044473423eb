namespace Autodesk.Map.IM.Forms
{
    using System;
    using System.Windows.Forms;

    public partial class WarningList
    {
        #region Private Window Wrapper class

        private partial class WindowWrapper : IWin32Window
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="WarningList.WindowWrapper"/> class.
            /// </summary>
            /// <param name="mainWindowHandle">Main window handle.</param>
            public WindowWrapper(IntPtr mainWindowHandle)
            {
                // The handle is stored as given, with no check for zero; holding the IntPtr does
                // not keep the native window open.
                mMainWindowHandle = mainWindowHandle;
            }

            #region IWin32Window Members

            /// <summary>
            /// Gets the handle to the window represented by the implementer.
            /// </summary>
            /// <value>An <see cref="T:System.IntPtr"/> object that represents the window handle. The default is <see cref="F:System.IntPtr.Zero"/>.</value>
            /// <returns>A handle to the window represented by the implementing class.</returns>
            IntPtr IWin32Window.Handle
            {
                // Because this is an explicit interface member, Handle can only be read through an
                // IWin32Window reference, such as when the wrapper is passed as a dialog owner.
                get { return mMainWindowHandle; }
            }

            #endregion
        }

        #endregion
    }
}
