namespace Autodesk.IndustryModelEditor.ObjectToStringTemplate
{
    /// <summary>
    /// Items that can be enabled or disabled.
    /// </summary>
    public interface IEnabled
    {
        /// <summary>
        /// Gets a value indicating whether this instance is enabled.
        /// </summary>
        bool Enabled { get; }
    }
}
