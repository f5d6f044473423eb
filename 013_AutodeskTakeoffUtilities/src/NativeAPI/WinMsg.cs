namespace Autodesk.Takeoff.Utilities.NativeAPI
{
    /// <summary>
    /// Windows Message.
    /// </summary>
    public enum WinMsg
    {
        #region System.Windows.Forms.Message;

        /// <summary>
        /// Platform API: Sent to both the window being activated and the window being
        /// deactivated. If the windows use the same input queue, the message is sent
        /// synchronously, first to the window procedure of the top-level window being
        /// deactivated, then to the window procedure of the top-level window being
        /// activated. If the windows use different input queues, the message is sent
        /// asynchronously, so the window is activated immediately.
        /// </summary>
        WM_ACTIVATE = 0x0006,

        /// <summary>
        /// Win32: Sent to a window when its visibility state changes.
        /// </summary>
        WM_SHOWWINDOW = 0x00000018,

        /// <summary>
        /// Win32: Specifies the low-order word of the message parameter if
        /// the message originated from a command handler.
        /// </summary>
        WM_COMMAND = 0x00000111,

        /// <summary>
        /// Win32: Wm_DESTROY is sent when a window is being destroyed. It is
        /// sent to the window procedure of the window being destroyed after
        /// the window is removed from the screen.
        /// </summary>
        WM_DESTROY = 0x0002,

        /// <summary>
        /// Win32: Use WM_USER for private message numbers. If you are building
        /// a private window class and considering using message numbers above
        /// WM_USER, then don't. Use WM_APP instead.
        /// </summary>
        WM_USER = 0x0400,

        /// <summary>
        /// Platform API: Sent by a window that is using the data copy function to pass
        /// data to another window.
        /// </summary>
        WM_COPYDATA = 0x004A,

        /// <summary>
        /// Platform API: A window receives this message when the user chooses a
        /// command from the 'Window' menu (formerly known as the system or 'control'
        /// menu) or when the user chooses the maximize button, minimize button,
        /// restore button or close button.
        /// </summary>
        WM_SYSCOMMAND = 0x0112,
        /// <summary>
        /// Win32: A common control or a list-view control returns a WM_NOTIFY
        /// message to the parent window to furnish status and other information.
        /// The parent window then uses this message to return further information.
        /// The wParam parameter for this message contains the identifier of the sent
        /// message.
        /// </summary>
        WM_NOTIFY = 0x004E,

        #endregion

        #region Mouse messages
        /// <summary>
        /// Win32: A message posted when the user presses the left mouse button while
        /// the cursor is in the client area of a window.
        /// </summary>
        WM_LBUTTONDOWN = 0x0201,

        /// <summary>
        /// Win32 : A message posted when the user releases the left mouse button
        /// while the cursor is in the client area of a window.
        /// </summary>
        WM_LBUTTONUP = 0x0202,

        #endregion

        #region win32.internalWin32;
        /// <summary>
        /// Win32: Enables or disables the specified button. The wParam parameter
        /// contains the button's command identifier, and the low-order word of the
        /// lParam parameter contains TRUE (enabled) or FALSE (disabled).
        /// </summary>
        TB_SETSTATE = WM_USER + 17,

        /// <summary>
        /// Win32: Presses the specified button in a toolbar. The wParam parameter
        /// contains the button's command identifier, and the low-order word of the
        /// lParam parameter specifies TRUE (pressed) or FALSE (not pressed).
        /// </summary>
        TB_PRESSBUTTON = WM_USER + 3,

        /// <summary>
        /// Win32: Gets the state of the specified button in a toolbar. The wParam
        /// parameter contains the button's command identifier.
        /// </summary>
        TB_GETSTATE = WM_USER + 18,

        /// <summary>
        /// Win32: The list-view control's first notification code. It is equal to (0U-100U). The list-view
        /// control defines its notification messages by counting down from LVN_FIRST.
        /// </summary>
        LVN_FIRST = -0x00000064
        #endregion
    }
}
