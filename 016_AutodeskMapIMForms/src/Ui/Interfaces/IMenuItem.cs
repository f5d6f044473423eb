using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Ui.Interfaces
{
    /// <summary>
    /// Interface Definition for MenuItem Elements
    /// </summary>
    internal interface IMenuItem
    {
        /// <summary>
        /// Gets or sets the Text of the Menu Item
        /// </summary>
        string Text { get; set; }

        /// <summary>
        /// Gets or sets the Checked property of the Menu Item
        /// </summary>
        bool Checked { get; set; }

        /// <summary>
        /// Gets or sets the Enabled  property of the Menu Item
        /// </summary>
        bool Enabled{ get; set; }
    }
}
