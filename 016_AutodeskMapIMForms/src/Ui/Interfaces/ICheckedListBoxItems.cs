/*
 * Sets the checked state of the item at one index to a given value.
 */
namespace Autodesk.Map.IM.Forms.Ui.Interfaces
{
    interface ICheckedListBoxItems
    {
        void RefreshCheckedState(int index, bool @checked);
    }
}
