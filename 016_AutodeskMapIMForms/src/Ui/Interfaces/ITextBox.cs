using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Ui.Interfaces
{
    /// <summary>
    /// Interface Definition for basic UI Control element Text box
    /// in IM Forms Desktop
    /// </summary>
    internal interface ITextBox
    {
        /// <summary>
        /// Gets or sets the ReadOnly property
        /// </summary>
        bool ReadOnly { get; set; }

        /// <summary>
        /// Gets or sets the horizontal text alignment property
        /// </summary>
        HorizontalAlignment TextAlign { get; set; }

        /// <summary>
        /// Gets or sets the Tooltip for this control
        /// </summary>
        string ToolTipText { get; set; }

        /// <summary>
        /// Gets or sets the password style property for this control
        /// </summary>
        bool PasswordStyle { get; set; }


        /// <summary>
        /// Gets or sets the AutomationID for the textbox.
        /// Important control also for debugging - and can only be set before the form is loaded!
        /// </summary>
        string AutomationID { get; set; }

    }
}
