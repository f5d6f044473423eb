namespace Autodesk.Takeoff.Utilities.NativeAPI
{
    /// <summary>
    /// Platform API: flash flags.
    /// </summary>
    public enum FlashEnum
    {
        /// <summary>
        /// FLASHW_STOP.
        /// </summary>
        FLASHW_STOP = 0,
        
        /// <summary>
        /// FLASHW_CAPTION.
        /// </summary>
        FLASHW_CAPTION = 0x00000001,
        
        /// <summary>
        /// FLASHW_TRAY.
        /// </summary>
        FLASHW_TRAY = 0x00000002,
        
        /// <summary>
        /// FLASHW_ALL.
        /// </summary>
        FLASHW_ALL = (FLASHW_CAPTION | FLASHW_TRAY),
        
        /// <summary>
        /// FLASHW_TIMER.
        /// </summary>
        FLASHW_TIMER = 0x00000004,

        /// <summary>
        /// The function flashes the window caption and taskbar button until the window comes to the foreground. 
        /// </summary>
        FLASHW_TIMERNOFG = 0x0000000C
    }
}
