namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// The properties of a takeoff label.
    /// </summary>
    public enum LabelPropertyType
    {
        /// <summary>
        /// Explicit values keep the numbers stable if these are stored or compared as integers.
        /// </summary>
        LabelColor = 0,
        LabelFontSize = 1,
        LabelPosition = 2,
        LabelStyle = 3,
        LabelContent = 4
    }
}
