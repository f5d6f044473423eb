/*
 * A control whose menu is refreshed on demand through RefreshMenu.
 */
namespace Autodesk.Map.IM.Forms.Ui.Interfaces
{
    interface IMenuControl
    {
        void RefreshMenu();
    }
}
