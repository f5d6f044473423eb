using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.UI.StyleEditor;
using GridLayerStyleEditor = global::Autodesk.Spatial.Studio.UI.StyleEditor.StyleEditor;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.ColumnStyles
{
    /// <summary>
    /// Read-only grid column that draws a drop-down arrow with a localized placeholder; editing
    /// calls do nothing.
    /// </summary>
    public class GisGridLabelColumnStyle : DataGridColumnStyle, IdleInterface
    {
        private GridLayerDefinition layer;
        private GridColorStylization fts;
        private Autodesk.Gis.StylePreview.StylePreview stylePreview;
        private bool waitCursorSet;
        private IStyleEditorContext context;
        private GridLabelEditor labelEditor;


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

        public GisGridLabelColumnStyle(GridLayerDefinition layer, GridColorStylization fts,
            IStyleEditorContext context)
            : base()
        {
            // Registers for idle callbacks; Dispose must remove it, or the idle manager keeps this
            // column alive.
            IdleManager.Instance().AddIdle(this, 0);
            this.layer = layer;
            this.fts = fts;
            this.context = context;

            //update to the changes of the fts
            this.fts.ModelChanged += new EventHandler(fts_ModelChanged);
        }

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                IdleManager.Instance().RemoveIdle(this);

                if (labelEditor != null)
                {
                    labelEditor.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region GisGridLabelColumnStyle processing functions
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

        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly,
            string instantText, bool cellIsVisible)
        {
        }

        #endregion GisGridLabelColumnStyle processing functions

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
            return new Size(16 + 88, 16);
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
            // The preview is created lazily on first paint from a fresh context, using the DPI of
            // the first Graphics it receives.
            if (stylePreview == null)
            {
                IStyleEditorContext context = GridLayerStyleEditor.ContextCreator.GetNewContext(true);

                stylePreview = new Autodesk.Gis.StylePreview.StylePreview(context.StylePreviewContext,
                    LocalizedStringsS.GetString("StylePreview.NoneText"),
                    LocalizedStringsS.GetString("StylePreview.ExpressionText"),
                    (int)g.DpiX);
            }

            DataGridCell cell = DataGridTableStyle.DataGrid.CurrentCell;

            bool isSelectedCell = cell.RowNumber == rowNum
                && DataGridTableStyle.GridColumnStyles[cell.ColumnNumber] == this;

            Color backgroundColor = isSelectedCell
                ? Color.FromKnownColor(KnownColor.Highlight)
                : Color.White;

            Color foregroundColor = isSelectedCell
                ? Color.FromKnownColor(KnownColor.HighlightText)
                : Color.Black;

            SolidBrush foreBrush = new SolidBrush(foregroundColor);
            SolidBrush backBrush = new SolidBrush(backgroundColor);

            g.FillRectangle(backBrush, bounds);
            // These arrow offsets are fixed pixels and are not scaled for DPI, unlike the filter
            // column.
            Point[] points = new Point[] {new Point(bounds.X + bounds.Width - 14, bounds.Y + bounds.Height - 10),
                    new Point(bounds.X + bounds.Width - 10, bounds.Y + bounds.Height - 5),
                    new Point(bounds.X + bounds.Width - 5, bounds.Y + bounds.Height - 10)};
              
            g.FillPolygon(foreBrush, points);
            foreBrush.Dispose();
            backBrush.Dispose();

            Font font = new System.Drawing.Font("tahoma", 10);
            SolidBrush brush = new SolidBrush(Color.FromKnownColor(KnownColor.ControlDarkDark));
            g.DrawString(LocalizedStringsS.GetString("GisGridLabelColumnStyle.None"),
                font, brush, bounds.Left + 2, bounds.Top + 2);
            brush.Dispose();
            font.Dispose();
        }
        #endregion DataGridColumnStyle overrides

        #region IdleInterface Members

        /// <summary>
        /// Resets the cursor to the arrow on the next idle after waitCursorSet is raised.
        /// </summary>
        void IdleInterface.Application_Idle(object sender, EventArgs e)
        {
            if (waitCursorSet)
            {
                WaitCursorHandler.SetCursor(DataGridTableStyle.DataGrid, Cursors.Arrow);
                waitCursorSet = false;
            }
        }

        #endregion

        private void fts_ModelChanged(object pSource, EventArgs pArgs)
        {
            // The label editor is only created elsewhere; until then model changes are ignored.
            if (labelEditor != null)
            {
                labelEditor.FeatureTypeStyle = fts;
            }
        } 

    }
}
