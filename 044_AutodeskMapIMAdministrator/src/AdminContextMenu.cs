/*
 * A context menu strip that offers its item list under the name MenuItems, alongside the inherited
 * Items.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Administrator
{
    class AdminContextMenu : System.Windows.Forms.ContextMenuStrip
    {
        public AdminContextMenu()
        {
        }

        public AdminContextMenu(System.ComponentModel.IContainer components)
        {
        }

        public ToolStripItemCollection MenuItems
        {
            get
            {
                // This is the live base collection, so adding here adds to the menu.
                return Items;
            }
        }
    }
}
