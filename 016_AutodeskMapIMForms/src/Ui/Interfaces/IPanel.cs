using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Ui.Interfaces
{
    /// <summary>
    /// Interface Definition for basic UI Control element panel
    /// in IM Forms Desktop
    /// </summary>
    internal interface IPanel
    {
        /// <summary>
        /// Gets or sets the Border Style property
        /// </summary>
        BorderStyle BorderStyle { get; set; }
    }
}
