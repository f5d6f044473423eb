using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Ui.Interfaces
{
    /// <summary>
    /// Interface Definition for basic UI Control element Label
    /// in IM Forms Desktop
    /// </summary>
    internal interface ILabel
    {
        /// <summary>
        /// Gets or sets the horizontal text alignment property
        /// </summary>
        HorizontalAlignment TextAlignHorizontal { get; set; }

        /// <summary>
        /// Gets or sets the Tooltip for this control
        /// </summary>
        string ToolTipText { get; set; }
    }
}
