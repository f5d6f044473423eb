namespace Autodesk.Takeoff.Utilities.NativeAPI
{
    /// <summary>
    /// Platform API: the zero-based offset to the value to be set. Valid values are in the range zero
    ///  through the number of extra window bytes, minus four
    /// </summary>
    public enum GWL
    {
        /// <summary>
        /// The retrieved value is the window styles.
        /// </summary>
        GWL_STYLE = -16,

        /// <summary>
        /// The retrieved value is the extended window styles.
        /// </summary>
        GWL_EXSTYLE = -20
    }
}
