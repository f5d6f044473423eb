/*
 * Select-all, copy, cut and paste actions for an editable view.
 */
namespace Autodesk.Takeoff.Common.Interfaces
{
    public interface IEditable
    {
        void SelectAll();
        void Copy();
        void Cut();
        void Paste();
    }
}
