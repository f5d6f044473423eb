/*
 * Panel that hosts a plugin user control and stretches each child to the panel's width on every
 * layout pass. The Layout handler sums the children's minimum sizes into the scroll area and
 * reapplies IsAutoScrollable, so setting that flag takes effect at the next layout.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Spatial.Studio.UI
{
    public class PluginLayoutPanel : Panel
    {
        public PluginLayoutPanel(UserControl control)
        {
            AutoScroll = _autoScrollable = true;
            Controls.Add(control);
            // This is the initial scroll area until the first layout replaces it with the summed
            // minimum sizes.
            AutoScrollMinSize = control.AutoScrollMinSize;
            Dock = DockStyle.Fill;
            Anchor = AnchorStyles.Top | AnchorStyles.Left;
            Layout+=new LayoutEventHandler(PluginLayoutPanel_Layout);
        }

        bool _autoScrollable;

        public bool IsAutoScrollable
        {
            get
            {
                return _autoScrollable;
            } 
            set
            {
                _autoScrollable=value;
            }
        }

        public void PluginLayoutPanel_Layout(object obj,LayoutEventArgs e)
        {
            if (Controls == null || Controls.Count == 0) return;
            int width=0;
            int height=0;
            foreach (Control control in Controls)
            {
                control.SuspendLayout();
                this.AutoScroll = _autoScrollable;
                // Sizes are summed in both directions, so two children with a minimum size of
                // 100x50 give a 200x100 scroll area.
                width += control.MinimumSize.Width;
                height += control.MinimumSize.Height;
                control.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                control.Dock = DockStyle.Fill;
                control.Location = new Point(0, 0);
                control.Width = this.Width;
                control.ResumeLayout();
            }
            this.AutoScroll = _autoScrollable;
            AutoScrollMinSize = new Size(width, height);
        }
    }
}
