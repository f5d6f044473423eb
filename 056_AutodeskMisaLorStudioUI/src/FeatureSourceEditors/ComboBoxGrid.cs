/*
 * Lays out paired drop-down lists as rows in a scrolling control. AddRow adds both boxes as
 * children and, outside a batch, repositions all rows; resizing and EndBatchAdd run the same pass.
 * StartBatchAdd must be followed by EndBatchAdd, which resumes the layout it suspends.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    /// <summary>
    /// One row of a <see cref="ComboBoxGrid"/>: two drop-down lists side by side.
    /// </summary>
    public class ComboBoxGridRow
    {
        private readonly ComboBox comboBox1 = new ComboBox();
        private readonly ComboBox comboBox2 = new ComboBox();

        public ComboBoxGridRow()
        {
            // DropDownList lets the user only pick listed items; neither box accepts typed text.
            comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox2.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        public ComboBox ComboBox1
        {
            get { return comboBox1; }
        }

        public ComboBox ComboBox2
        {
            get { return comboBox2; }
        }
    }

    /// <summary>
    /// A scrolling list of rows of two drop-down lists, each half the control's width. Between
    /// StartBatchAdd and EndBatchAdd rows are added without laying the control out again.
    /// </summary>
    [ToolboxItem(false)]
    public class ComboBoxGrid : UserControl
    {
        /// <summary>
        /// Pixels left between the two columns and between consecutive rows.
        /// </summary>
        private const int RowSpacing = 2;

        private readonly List<ComboBoxGridRow> rows = new List<ComboBoxGridRow>();
        private bool batch;

        public ComboBoxGrid()
        {
            this.AutoScroll = true;
            this.Resize += new EventHandler(ComboBoxGrid_Resize);
        }

        public int RowCount
        {
            get { return rows.Count; }
        }

        public ComboBoxGridRow GetRow(int index)
        {
            return rows[index];
        }

        public void AddRow(ComboBoxGridRow row)
        {
            rows.Add(row);
            this.Controls.Add(row.ComboBox1);
            this.Controls.Add(row.ComboBox2);
            if (!batch)
                LayoutRows();
        }

        public void Clear()
        {
            foreach (ComboBoxGridRow row in rows)
            {
                this.Controls.Remove(row.ComboBox1);
                this.Controls.Remove(row.ComboBox2);
            }
            rows.Clear();
        }

        public void StartBatchAdd()
        {
            batch = true;
            this.SuspendLayout();
        }

        public void EndBatchAdd()
        {
            batch = false;
            LayoutRows();
            this.ResumeLayout();
        }

        private void ComboBoxGrid_Resize(object sender, EventArgs e)
        {
            LayoutRows();
        }

        private void LayoutRows()
        {
            // Each column gets half the width left after the gap: a client width of 202 gives
            // columns of 100, the second starting at x 102, and a client narrower than the gap
            // gives 0 rather than a negative width.
            int width = Math.Max(0, (this.ClientSize.Width - RowSpacing) / 2);
            // Children of an auto-scrolling control sit in scrolled coordinates, so starting at
            // minus the scroll offset keeps row one at the content's top; scrolled down 40, it
            // goes at -40.
            int top = -this.VerticalScroll.Value;
            foreach (ComboBoxGridRow row in rows)
            {
                row.ComboBox1.SetBounds(0, top, width, row.ComboBox1.Height);
                row.ComboBox2.SetBounds(width + RowSpacing, top, width, row.ComboBox2.Height);
                top += row.ComboBox1.Height + RowSpacing;
            }
        }
    }
}
