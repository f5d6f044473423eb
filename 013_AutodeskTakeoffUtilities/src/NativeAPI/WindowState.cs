namespace Autodesk.Takeoff.Utilities.NativeAPI
{
    /// <summary>
    /// Win32: Word paramater for WM_SYSCOMMAND / WM_SETTEXT.
    /// </summary>
    public enum WindowState
    {
        /// <summary>
        ///  Win32: SC_RESTORE.
        /// </summary>
        SC_RESTORE = 0x0000F120,

        /// <summary>
        /// Win32: SC_CLOSE.
        /// </summary>
        SC_CLOSE = 0x0000F060,

        /// <summary>
        /// Win32: SC_MAXIMIZE.
        /// </summary>
        SC_MAXIMIZE = 0x0000F030,

        /// <summary>
        /// Win32: SC_MINIMIZE.
        /// </summary>
        SC_MINIMIZE = 0x0000F020,
    }
}
