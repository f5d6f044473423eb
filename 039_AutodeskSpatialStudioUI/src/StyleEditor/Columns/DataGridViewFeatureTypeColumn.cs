/*
 * Grid column whose cells draw a preview image of the feature type style held as the cell value.
 * The StylePreview renderer is built on the first paint from the Context's preview context and the
 * graphics DPI, and is then reused; clones share it. Each paint fills the selection-aware
 * background, draws a bitmap sized to the cell at its top-left corner, and then draws the border.
 * The idle callback restores the arrow cursor when waitCursorSet is on.
 */
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.StylePreview;
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Autodesk.Gis.Map.HiPPI;
using AcMapThemeUtilMgd;
using System.Resources;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.Columns
{
    public class DataGridViewFeatureTypeColumn : DataGridViewColumn
    {

        public DataGridViewFeatureTypeColumn()
            : base(new DataGridViewFeatureTypeCell())
        {
        }
    }

    public class DataGridViewFeatureTypeCell : DataGridViewCell, IdleInterface
    {

        /// <summary>
        /// Created lazily in Paint, so Context must be set before the cell is first painted.
        /// </summary>
        private Autodesk.Gis.StylePreview.StylePreview stylePreview;
        private bool waitCursorSet;

        public Gis.UI.StyleEditor.IStyleEditorContext Context { get; set; }

        public FeatureTypeStyle Fts { get; set; }

        public override Type ValueType
        {
            get
            {
                return typeof(FeatureTypeStyle);
            }
        }

        public DataGridViewFeatureTypeCell() 
            : base()
        {
        }

        public override object Clone()
        {
            DataGridViewFeatureTypeCell cell = base.Clone() as DataGridViewFeatureTypeCell;
            // The clone shares the renderer, context and style by reference rather than rebuilding
            // them.
            cell.stylePreview = this.stylePreview;
            cell.Context = this.Context;
            cell.Fts = this.Fts;
            return cell;
        }

        protected override void Paint(Graphics g, Rectangle clipBounds, Rectangle cellBounds,
            int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            base.Paint(g, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue,
                errorText, cellStyle, advancedBorderStyle, paintParts);
            if (stylePreview == null)
            {
                stylePreview = new Autodesk.Gis.StylePreview.StylePreview(
                    Context.StylePreviewContext, LocalizedStringsS.GetString("StylePreview.NoneText"), LocalizedStringsS.GetString("StylePreview.ExpressionText"), (int)g.DpiX);
            }

            DataGridViewCell currentCell = DataGridView.CurrentCell;
            // A missing current cell is allowed here; in that case only row selection decides the
            // color.
            bool rowSelected = DataGridViewHelper.IsRowSelected(DataGridView, rowIndex) || (currentCell != null && currentCell.RowIndex == rowIndex && currentCell.ColumnIndex == ColumnIndex);

            Color backColor = rowSelected ? cellStyle.SelectionBackColor : cellStyle.BackColor;

            using (SolidBrush br = new SolidBrush(backColor))
            {
                g.FillRectangle(br, cellBounds);
                FeatureTypeStyle fts = value as FeatureTypeStyle;

                // The preview is rendered at full cell size on the chosen back color, so it sits
                // on the selection highlight.
                Bitmap bitmap = stylePreview.CreateBitmap(fts, cellBounds.Width, cellBounds.Height, backColor, cellBounds.Height, ShowSymbolsFor.AllSymbols);
                g.DrawImage(bitmap, cellBounds.Left, cellBounds.Top);

                // The border is drawn after the bitmap so the image does not cover it.
                this.PaintBorder(g, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
            }
        }

        #region IdleInterface Members

        public bool IdleRequested { get; set; }

        public int Priority { get; set; }

        public void Application_Idle(object sender, EventArgs e)
        {
            if (waitCursorSet)
            {
                WaitCursorHandler.SetCursor(DataGridView, Cursors.Arrow);
                waitCursorSet = false;
            }
        }
        #endregion
    }
}
