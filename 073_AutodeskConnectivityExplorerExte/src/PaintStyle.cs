namespace Autodesk.Connectivity.Explorer.Extensibility
{
    /// <summary>
    /// Determines how a command is to be drawn on a toolbar
    /// </summary>
    /// <remarks>
    /// By default, commands on a toolbar are rendered at 16x16 and the text label is not supported. To
    /// change this behavior, use this enumeration to specify the paint style. Regardless of the setting
    /// you use, Vault uses the dropdown style for commands on standard or advanced toolbars if you set more
    /// than one command into a command site on one of those toolbars.
    /// </remarks>
    public enum PaintStyle
    {
        /// <summary>
        /// Draw with text only.
        /// </summary>
        /// <remarks>
        /// For commands that have an mouse hover balloon, this setting may result in an icon being displayed
        /// automatically by the commands host window.
        /// </remarks>
        Text,

        /// <summary>
        /// Draw with a 16x16 glyph.
        /// </summary>
        Glyph,

        /// <summary>
        /// Draw with both text and a 16x16 glyph.
        /// </summary>
        TextAndGlyph
    }
}
