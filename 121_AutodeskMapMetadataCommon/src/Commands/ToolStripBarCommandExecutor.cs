/*
 * Adapts ToolStripButton items to commands: registering a button hooks its Click so a click
 * executes the command stored for it, and the enable, check and visibility calls set the matching
 * button properties.
 */
namespace Autodesk.Map.Metadata.Common.Commands
{
    using System;
    using System.Windows.Forms;

    public class ToolStripBarCommandExecutor : CommandExecutor
    {
        public override void InstanceAdded(object item, Command cmd) {
            // Any item that is not a ToolStripButton makes this cast throw before the click
            // handler is attached or anything is stored.
            ToolStripButton bar = (ToolStripButton)item;
            bar.Click += new EventHandler(button_Click);
            base.InstanceAdded(item, cmd);
        }

        public override void Enable(object item, bool bEnable) {
            ToolStripButton bar = (ToolStripButton)item;
            bar.Enabled = bEnable;
        }

        public override void Check(object item, bool bCheck)
        {
            ToolStripButton bar = (ToolStripButton)item;
            bar.Checked = bCheck;
        }

        public override void Visible(object item, bool bVisible)
        {
            ToolStripButton bar = (ToolStripButton)item;
            bar.Visible = bVisible;
        }

        private void button_Click(object sender, EventArgs e)
        {
            // The sender is the clicked button, which keys the lookup.
            Command cmd = GetCommandForInstance(sender);
            cmd.Execute();
        }
    }
}
