using System.Collections;

namespace Autodesk.Map.IM.Forms.Ui.Interfaces
{
    /// <summary>
    /// The list and selection of a drop-down's UI element, over which
    /// <see cref="Autodesk.Map.IM.Forms.ComboBoxItems"/> keeps its items.
    /// </summary>
    internal interface IComboBoxItems
    {
        IList Items { get; }

        int SelectedIndex { get; set; }

        object SelectedItem { get; set; }
    }
}
