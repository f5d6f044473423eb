using System.Collections;

namespace Autodesk.Map.IM.Forms.Ui.Interfaces
{
    /// <summary>
    /// Interface Definition for basic UI Control element List element.
    /// which is containing selectable items
    /// in IM Forms Desktop
    /// </summary>
    internal interface IListBoxItems
    {
        /// <summary>
        /// Gets the List of selected items.
        /// </summary>
        ICollection SelectedItems { get; }
    }
}
