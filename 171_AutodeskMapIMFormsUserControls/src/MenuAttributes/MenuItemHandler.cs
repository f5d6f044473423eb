/*
 * Callback signature for menu item actions, receiving the sender and the menu event arguments.
 */
namespace Autodesk.Map.IM.Forms.UserControls.MenuAttributes
{
    public delegate void MenuItemHandler(object sender, MenuItemEventArgs args);
}
