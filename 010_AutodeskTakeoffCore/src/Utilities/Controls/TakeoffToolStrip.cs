using System;
using System.Windows.Forms;

namespace Autodesk.Takeoff.Utilities.Controls
{
    /// <summary>
    /// A small tool strip with one drop-down button; AddMenuItem puts a choice in its menu (the
    /// compare dialog's list/thumbnail views, the navigator's viewing options).
    /// </summary>
    public class TakeoffToolStrip : ToolStrip
    {
        private readonly ToolStripDropDownButton mMenuButton = new ToolStripDropDownButton();

        public TakeoffToolStrip()
        {
            GripStyle = ToolStripGripStyle.Hidden;
            mMenuButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
            mMenuButton.Text = "...";
            Items.Add(mMenuButton);
        }

        public ToolStripMenuItem AddMenuItem(string text, EventHandler onClick)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text, null, onClick);
            mMenuButton.DropDownItems.Add(item);
            return item;
        }
    }
}
