using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.MisaLor.Studio.SpatialContextUI
{
    /// <summary>
    /// The details list of the spatial-context editors, able to hold editing controls (a combo box,
    /// a check box, the coordinate system picker) over one cell each: an embedded control is placed
    /// on its cell's bounds, and follows it when the columns or the list change size.
    /// </summary>
    [ToolboxItem(false)]
    public class ListViewEx : ListView
    {
        private sealed class EmbeddedControl
        {
            public Control Control;
            public int Column;
            public int Row;
        }

        private readonly List<EmbeddedControl> embedded = new List<EmbeddedControl>();

        public ListViewEx()
        {
            View = View.Details;
            FullRowSelect = true;
        }

        /// <summary>
        /// The bounds of a cell: the sub-item's bounds, where the first column's stops at the column's
        /// width (a ListView gives the whole row for it).
        /// </summary>
        public Rectangle GetSubItemBounds(ListViewItem item, int subItem)
        {
            Rectangle bounds = item.SubItems[subItem].Bounds;
            if (subItem == 0 && Columns.Count > 0)
                bounds.Width = Columns[0].Width;
            return bounds;
        }

        /// <summary>Scrolls the row under the rectangle into view.</summary>
        public void ScrollRectVisible(Rectangle rect)
        {
            ListViewItem item = GetItemAt(rect.X + 1, rect.Y + 1);
            if (item != null)
                item.EnsureVisible();
        }

        /// <summary>Places a control over the cell (column, row) and keeps it there; a control already embedded is moved.</summary>
        public void AddEmbeddedControl(Control control, int column, int row)
        {
            RemoveEmbeddedControl(control);
            embedded.Add(new EmbeddedControl { Control = control, Column = column, Row = row });
            Controls.Add(control);
            PlaceEmbeddedControls();
        }

        public void RemoveEmbeddedControl(Control control)
        {
            if (embedded.RemoveAll(e => e.Control == control) > 0)
                Controls.Remove(control);
        }

        public bool ContainsEmbeddedControl(Control control)
        {
            return embedded.Exists(e => e.Control == control);
        }

        /// <summary>Sets up the images of the list (the tree grid's tree and check box images).</summary>
        public virtual void SetColumnImage()
        {
        }

        protected void PlaceEmbeddedControls()
        {
            foreach (EmbeddedControl e in embedded)
            {
                if (e.Row < 0 || e.Row >= Items.Count || e.Column < 0 || e.Column >= Items[e.Row].SubItems.Count)
                {
                    e.Control.Visible = false;
                    continue;
                }
                e.Control.Bounds = GetSubItemBounds(Items[e.Row], e.Column);
            }
        }

        protected override void OnColumnWidthChanged(ColumnWidthChangedEventArgs e)
        {
            base.OnColumnWidthChanged(e);
            PlaceEmbeddedControls();
        }

        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            PlaceEmbeddedControls();
        }
    }
}
