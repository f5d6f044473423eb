namespace Autodesk.Map.IM.Forms.Ui.Interfaces
{
    /// <summary>
    /// Interface Definition for basic UI Control element Comboy Box
    /// in IM Forms Desktop
    /// </summary>
    internal interface IComboBox : IControl, IComboBoxItems
    {
        /// <summary>
        /// Gets or sets whether the items are drawn in the current theme's colours
        /// </summary>
        bool ThemeSupportable { get; set; }

        /// <summary>
        /// Gets or sets the Tooltip for this control
        /// </summary>
        string ToolTipText { get; set; }
    }
}
