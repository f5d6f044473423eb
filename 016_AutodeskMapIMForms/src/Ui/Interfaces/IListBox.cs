/*
 * Reads and sets the selected state of a list item by its index.
 */
namespace Autodesk.Map.IM.Forms.Ui.Interfaces
{
    interface IListBox
    {
        bool GetSelected(int index);
        void SetSelected(int index, bool value);
    }
}
