/*
 * Document plug-in that appends a separator to the rendering context menu each time menus are
 * initialized. This is skipped when the running product is the one compared against. One MenuItem,
 * created in the constructor, is reused for every addition.
 */
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms.Events;

namespace Autodesk.Map.IM.Forms.Basis
{
  public class ToolbarAndFlyInsDocument : DocumentPlugIn
    {
    public ToolbarAndFlyInsDocument()
        {
            // The handler is subscribed at construction, so it covers every later InitMenus event.
            base.InitMenus += new MenusEventHandler(this.ToolbarAndFlyInsDocument_InitMenus);
            this.mnuSeparator = new MenuItem();
        }

    private void ToolbarAndFlyInsDocument_InitMenus(object sender, MenusEventArgs e)
        {
            if (Product.CityPlanFlex != ProductInfo.CurrentlyRunning)
            {
                Menu menu = e.Menus.Item(DocumentContextMenuType.RenderingMenu);
                MenuItem item = menu.MenuItems.Item(NamedMenuItemType.FileMenu);
                // The same instance is added with the caption "-" on each InitMenus call.
                menu.MenuItems.Add(this.mnuSeparator, "-");
            }
        }

    public MenuItem mnuSeparator;
    }
}
