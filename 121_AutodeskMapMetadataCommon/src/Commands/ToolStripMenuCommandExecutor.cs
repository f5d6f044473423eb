/*
 * Same adapter as for toolbar buttons but for ToolStripMenuItem: registration subscribes the
 * item's Click so a click executes the command stored for it, and the other overrides set Enabled,
 * Checked or Visible.
 */
namespace Autodesk.Map.Metadata.Common.Commands
{
    using System;
    using System.Windows.Forms;

    public class ToolStripMenuCommandExecutor : CommandExecutor
    {
        public override void InstanceAdded(object item, Command cmd) {
            // A non-menu-item argument throws InvalidCastException here, before the handler is
            // attached.
            ToolStripMenuItem menuItem = (ToolStripMenuItem)item;
            menuItem.Click += new EventHandler(menuItem_Click);
            base.InstanceAdded(item, cmd);
        }

        public override void Enable(object item, bool bEnable) {
            ToolStripMenuItem menuItem = (ToolStripMenuItem)item;
            menuItem.Enabled = bEnable;
        }

        public override void Check(object item, bool bCheck)
        {
            ToolStripMenuItem menuItem = (ToolStripMenuItem)item;
            menuItem.Checked = bCheck;
        }

        public override void Visible(object item, bool bVisible)
        {
            ToolStripMenuItem menuItem = (ToolStripMenuItem)item;
            menuItem.Visible = bVisible;
        }

        private void menuItem_Click(object sender, EventArgs e) {
            // Looking up by sender lets one handler serve every registered item.
            Command cmd = GetCommandForInstance(sender);
            cmd.Execute();
        }
    }
}
