using System.Collections;

namespace Autodesk.Map.IM.Forms.Ui.Interfaces
{
    /// <summary>
    /// UI element of a <see cref="Autodesk.Map.IM.Forms.CheckedListBox"/>: the shown list of
    /// <see cref="Autodesk.Map.IM.Forms.CheckedListBoxItem"/> objects and its selection.
    /// </summary>
    internal interface ICheckedListBox
    {
        IList Items { get; }

        int SelectedIndex { get; set; }

        CheckedListBoxItem SelectedItem { get; set; }
    }
}
