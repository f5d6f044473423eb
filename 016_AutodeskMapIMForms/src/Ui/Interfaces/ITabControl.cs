namespace Autodesk.Map.IM.Forms.Ui.Interfaces
{
    /// <summary>
    /// Interface Definition for basic UI Control element Tab Control - 
    /// top-level view of tab control, including the header, footer and pages.
    /// </summary>
    internal interface ITabControl
    {
        /// <summary>
        /// Gets or sets the selected TAB index for activation
        /// </summary>
        int SelectedIndex { get; set; }
    }
}
