using System;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Interfaces;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;

namespace Autodesk.Takeoff.Utilities.Controls
{
    /// <summary>
    /// Gives a tree list a menu of its columns on a right click over the column headers; each
    /// item is checked while its column shows, and clicking it shows or hides the column.
    /// </summary>
    public class DynColumnMenuFunctor : IFunctor<TreeList>
    {
        private TreeList mHost;

        public void ApplyTo(TreeList host)
        {
            ReleaseFrom(mHost);
            mHost = host;
            if (mHost != null)
            {
                mHost.MouseUp += Host_MouseUp;
            }
        }

        public void ReleaseFrom(TreeList host)
        {
            if (host != null && host == mHost)
            {
                mHost.MouseUp -= Host_MouseUp;
                mHost = null;
            }
        }

        private void Host_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right || mHost.CalcHitInfo(e.Location).HitInfoType != HitInfoType.Column)
            {
                return;
            }
            ContextMenuStrip menu = new TakeoffContextMenuStrip();
            foreach (TreeListColumn column in mHost.Columns)
            {
                ToolStripMenuItem item = new ToolStripMenuItem(column.Caption);
                item.Checked = column.Visible;
                item.Tag = column;
                item.Click += ColumnItem_Click;
                menu.Items.Add(item);
            }
            menu.Show(mHost, e.Location);
        }

        private void ColumnItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            TreeListColumn column = (TreeListColumn)item.Tag;
            column.Visible = !column.Visible;
        }
    }
}
