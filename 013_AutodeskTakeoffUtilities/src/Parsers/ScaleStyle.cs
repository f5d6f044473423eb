namespace Autodesk.Takeoff.Utilities.Parsers
{
    /// <summary>
    /// 
    /// </summary>
    public enum ScaleStyle
    {
        /// <summary>
        /// 
        /// </summary>
        Custom = 0,

        /// <summary>
        /// 
        /// </summary>
        Architectural,

        /// <summary>
        /// 
        /// </summary>
        Engineering
    }

}
