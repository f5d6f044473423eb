using Autodesk.Gis.ObjectModels.LayerDefinition;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.ColumnStyles
{
    /// <summary>
    /// Read-only grid column that paints a bitmap preview of each colour range.
    /// </summary>
    public class GisGridPreviewColumnStyle : DataGridColumnStyle, IdleInterface
    {
        private GridLayerDefinition layer;
        private bool waitCursorSet;

        bool IdleInterface.IdleRequested
        {
            get { return MapIdleRequested; }
            set { MapIdleRequested = value; }
        }

        int IdleInterface.Priority
        {
            get { return MapPriority; }
            set { MapPriority = value; }
        }

        private bool MapIdleRequested;
        private int MapPriority;

        public GisGridPreviewColumnStyle(GridLayerDefinition layer)
        {
            // Registers with the idle manager; Dispose removes it again.
            IdleManager.Instance().AddIdle(this, 0);            
            this.layer = layer;
        }

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                IdleManager.Instance().RemoveIdle(this);
            }
            base.Dispose(disposing);
        }
        #endregion

        #region GisGridPreviewColumnStyle processing functions
        /// <summary>
        /// No edit operations are allowed this column
        /// </summary>
        /// <param name="rowNum"></param>
        protected override void Abort(int rowNum)
        {
        }

        /// <summary>
        /// Do nothing  here
        /// </summary>
        /// <param name="source"></param>
        /// <param name="rowNum"></param>
        /// <returns></returns>
        protected override bool Commit(CurrencyManager source, int rowNum)
        {
            return true;
        }

        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
        {
        }
        #endregion GisGridPreviewColumnStyle processing functions

        #region DataGridColumnStyle overrides
        /// <summary>
        /// Gets the height of a row.
        /// </summary>
        /// <returns>The height of a row.</returns>
        protected override int GetMinimumHeight()
        {
            return 16;
        }

        /// <summary>
        /// Gets the height used when resizing columns.
        /// </summary>
        /// <param name="g">A Graphics object representing the graphics resource used when resizing columns.</param>
        /// <param name="o">An Object representing the value of a cell used when resizing columns.</param>
        /// <returns>An integer specifying the height, in pixels.</returns>
        protected override int GetPreferredHeight(Graphics g, object o)
        {
            return 16;
        }

        /// <summary>
        /// Gets the width used when resizing columns.
        /// </summary>
        /// <param name="g">A Graphics object representing the graphics resource used when resizing columns.</param>
        /// <param name="o">An Object representing the value of a cell used when resizing columns.</param>
        /// <returns>A Size specifying the preferred width, in pixels.</returns>
        protected override Size GetPreferredSize(Graphics g, object o)
        {
            return new Size(104, 16);
        }

        /// <summary>
        /// Paints the content of a cell, using the specified <see cref="System.Windows.Forms.DataGridCell"/>.
        /// </summary>
        /// <param name="g">The <see cref="System.Drawing.Graphics"/> drawing context.</param>
        /// <param name="bounds">The <see cref="System.Drawing.Rectangle"/> that specifies the bounds of the cell entry.</param>
        /// <param name="source">The <see cref="System.Windows.Forms.CurrencyManager"/> used to manage the table.</param>
        /// <param name="rowNum">The row of data to paint.</param>
        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
        {
            Paint(g, bounds, source, rowNum, false);
        }

        /// <summary>
        /// Paints a System.Windows.Forms.DataGridTextBoxColumn with the specified System.Drawing.Graphics
        /// object, System.Drawing.Rectangle object, System.Windows.Forms.CurrencyManager and two Boolean
        /// values.
        /// </summary>
        /// <param name="g">The System.Drawing.Graphics drawing context.</param>
        /// <param name="bounds">The System.Drawing.Rectangle that specifies the bounds of the cell entry.</param>
        /// <param name="source">The System.Windows.Forms.CurrencyManager used to manage the table.</param>
        /// <param name="rowNum">The row of data to detemine which color to paint the background.</param>
        /// <param name="alignToRight">A System.Boolean value that indicates whether this column is right-aligned.</param>
        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
        {
            DataGridCell cell = DataGridTableStyle.DataGrid.CurrentCell;

            // Unselected cells show gray behind the preview, and the current cell is drawn
            // highlighted.
            Color backgroundColor = (cell.RowNumber == rowNum && DataGridTableStyle.GridColumnStyles[cell.ColumnNumber] == this)
                ? Color.FromKnownColor(KnownColor.Highlight)
                : Color.Gray;

            SolidBrush backBrush = new SolidBrush(backgroundColor);

            g.FillRectangle(backBrush, bounds);
            backBrush.Dispose();

            // The cell value must be a ScaleRangePreviewHelper; any other type gives null and the
            // GisGrid read below throws.
            ScaleRangePreviewHelper oHelper = this.GetColumnValueAtRow(source, rowNum) as ScaleRangePreviewHelper;

            Bitmap bitmap = null;

            if (layer != null && oHelper.GisGrid != null)
            {
                // The row number selects the range inside the serialized layer, so grid rows must
                // keep the same order as the layer's rules.
                bitmap = Autodesk.Spatial.Studio.StylePreview.StylePreview.CreateGridRangeStylePreview(layer.ToXml(), 
                    rowNum, true, bounds.Width, bounds.Height, oHelper.GisGrid);
            }

            if (bitmap != null)
            {
                g.DrawImage(bitmap, bounds.Left, bounds.Top);
                bitmap.Dispose();
            }
        }

        #endregion DataGridColumnStyle overrides

        #region IdleInterface Members

        void IdleInterface.Application_Idle(object sender, EventArgs e)
        {            
            if (waitCursorSet)
            {
                WaitCursorHandler.SetCursor(DataGridTableStyle.DataGrid, Cursors.Arrow);
                waitCursorSet = false;
            }
        }

        #endregion
    }
}
