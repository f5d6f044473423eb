namespace Autodesk.DataManagement.Client.Framework.Currency
{
    /// <summary>
    /// The size of shell icons
    /// </summary>
    public enum ShellIconSize
    {
        /// <summary>
        /// Small icon size of 16.
        /// </summary>
        Small_16,
        /// <summary>
        /// Medium icon size of 32.
        /// </summary>
        Medium_32,
        /// <summary>
        /// Large icon size of 48.
        /// </summary>
        Large_48,
        /// <summary>
        /// Extra-large icon size of 256.
        /// </summary>
        ExtraLarge_256
    }
}
