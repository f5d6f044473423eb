/*
 * A drop-down-list combo box that can draw a separating line under chosen items. Items are
 * owner-drawn with variable height: MeasureItem gives divided items three extra pixels, and
 * DrawItem paints the background, the line and the text. The line is drawn only while the list is
 * open. Divided positions are kept apart from the items, so an item is removed and inserted again
 * to have its height measured anew.
 */
namespace Autodesk.Gis.Forms
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Collections;
    using System.ComponentModel;

    [ToolboxItem(false)]
    public class DividerComboBox : System.Windows.Forms.ComboBox
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Stores positions, not items; the indices are not shifted when items are inserted or
        /// removed.
        /// </summary>
        private ArrayList dividerUnderIndices;      // a list of indices that are divided underneath
        public DividerComboBox()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            this.dividerUnderIndices = new ArrayList();
        }
        /// <summary>
        /// Ignores duplicates and indices outside the current items. Reinserting the item at the
        /// same index makes MeasureItem run for it again, giving it the taller height.
        /// </summary>
        public void AddDividerUnderIndex(int index)
        {
            // Check if we are not adding the same index
            if (this.dividerUnderIndices.IndexOf(index) == -1 &&
                0 <= index && index < this.Items.Count)
            {

                this.dividerUnderIndices.Add(index);
                System.Object o = this.Items[index];
                this.Items.RemoveAt(index);
                this.Items.Insert(index, o);
            }
        }
        /// <summary>
        /// Acts only on an index added earlier; the same reinsert gives the item its normal height
        /// back.
        /// </summary>
        public void RemoveDividerUnderIndex(int index)
        {
            // Check if we are removing an already existing index
            if (this.dividerUnderIndices.IndexOf(index) > -1)
            {
                this.dividerUnderIndices.Remove(index);
                System.Object o = this.Items[index];
                this.Items.RemoveAt(index);
                this.Items.Insert(index, o);
            }
        }
        public System.Collections.ArrayList GetDividerUnderIndices()
        {
            // Returns a shallow copy, so callers cannot change the stored list.
            return this.dividerUnderIndices.Clone() as System.Collections.ArrayList;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DividerComboBox_DrawItem);
            this.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.DividerComboBox_MeasureItem);
            this.ResumeLayout(false);
        }

        // Items with a divider underneath get extra room for the line
        private void DividerComboBox_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            if (!this.DesignMode && this.dividerUnderIndices.IndexOf(e.Index) > -1)
            {
                // A 13-pixel font gives 18 for a divided item and 15 for any other; design mode
                // always uses the plain height.
                e.ItemHeight = this.Font.Height + 5;
            }
            else
            {
                e.ItemHeight = this.Font.Height + 2;
            }
        }

        private void DividerComboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Index -1 has no item to draw, so nothing is painted.
            if (this.DesignMode || e.Index <= -1)
            {
                return;
            }

            SolidBrush backBrush;
            SolidBrush textBrush;
            // Selected takes precedence over disabled; otherwise the colors supplied by the event
            // are used.
            if ((e.State & DrawItemState.Selected) != 0)
            {
                backBrush = new SolidBrush(Color.FromKnownColor(KnownColor.Highlight));
                textBrush = new SolidBrush(Color.FromKnownColor(KnownColor.HighlightText));
            }
            else if ((e.State & DrawItemState.Disabled) != 0)
            {
                backBrush = new SolidBrush(Color.FromKnownColor(KnownColor.Control));
                textBrush = new SolidBrush(Color.FromKnownColor(KnownColor.InactiveCaption));
            }
            else
            {
                backBrush = new SolidBrush(e.BackColor);
                textBrush = new SolidBrush(e.ForeColor);
            }

            // Draw the divider only in the open list
            if (this.dividerUnderIndices.IndexOf(e.Index) > -1 && this.DroppedDown)
            {
                // The background stops 3 pixels short, so the line at Bottom - 2 lies on the
                // list's own background, inset one pixel at each side. In the closed box the item
                // fills its whole bounds.
                e.Graphics.FillRectangle(backBrush, e.Bounds.Left, e.Bounds.Top, e.Bounds.Width, e.Bounds.Height - 3);
                Pen dividerPen = new Pen(Color.FromKnownColor(KnownColor.ControlDark), 1F);
                e.Graphics.DrawLine(dividerPen, e.Bounds.Left + 1, e.Bounds.Bottom - 2, e.Bounds.Right - 1, e.Bounds.Bottom - 2);
                dividerPen.Dispose();
            }
            else
            {
                e.Graphics.FillRectangle(backBrush, e.Bounds);
            }

            // Text is laid out over the full bounds, which include a divided item's extra height.
            e.Graphics.DrawString(this.Items[e.Index].ToString(), e.Font, textBrush, e.Bounds, StringFormat.GenericDefault);
            backBrush.Dispose();
            textBrush.Dispose();
        }
    }
}
