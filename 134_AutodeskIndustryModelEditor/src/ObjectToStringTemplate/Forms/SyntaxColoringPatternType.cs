namespace Autodesk.IndustryModelEditor.ObjectToStringTemplate.Forms
{
    /// <summary>
    /// Possible syntax coloring sets.
    /// </summary>
    public enum SyntaxColoringPatternType
    {
        /// <summary>
        /// SQL select statements.
        /// </summary>
        Sql = 1,
    }
}
