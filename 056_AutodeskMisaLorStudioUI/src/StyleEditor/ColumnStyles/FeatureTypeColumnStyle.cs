/*
 * Shows and edits feature type styles in a DataGrid column: each cell is painted as a preview
 * bitmap, and editing opens a modal editor chosen by the style's kind and rule count. The preview
 * renderer and every editor are built on first use and then kept, so later edits reuse the same
 * instance with new contents. Building an editor sets a wait cursor, and the Application.Idle
 * handler hooked in the constructor restores the arrow. Dispose unhooks that handler and disposes
 * the area, line, point and theming editors.
 */
#region Using directives

using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using OSGeo.FDO.Schema;
using Autodesk.Gis.StylePreview;
using Autodesk.MisaLor.Studio.UIContext;
using Autodesk.Gis.UI.StyleEditor;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.UI.StyleEditor.Theming;

#endregion

namespace Autodesk.MisaLor.Studio.UI.StyleEditor.ColumnStyles
{
    public class FeatureTypeColumnStyle : DataGridColumnStyle
    {
        private VectorLayerDefinition layer;
        private FeatureTypeStyle fts;
        private StylePreview stylePreview;
        private AreaEditor areaEditor;
        private LineEditor lineEditor;
        private PointEditor pointEditor;
        private CompositeRuleEditor compositeEditor;
        private ThemingDialog themingDialog;
        private StudioStyleEditorContext context;
        /// <summary>
        /// True between building a sub-editor under a wait cursor and the next idle event that
        /// restores the arrow cursor.
        /// </summary>
        private bool waitCursorSet = false;

        public FeatureTypeColumnStyle(StudioStyleEditorContext context, VectorLayerDefinition layer, FeatureTypeStyle fts)
            : base()
        {
            this.context = context;
            this.layer = layer;
            this.fts = fts;
            // Application.Idle is a static event, so it keeps this column reachable until Dispose
            // removes the handler; a new delegate with the same target and method is equal, which
            // is what lets the removal work.
            Application.Idle += new EventHandler(Application_Idle);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // remove event handlers
                Application.Idle -= new EventHandler(Application_Idle);

                // dispose of any sub-editors
                if (this.areaEditor != null)
                    this.areaEditor.Dispose();

                if (this.lineEditor != null)
                    this.lineEditor.Dispose();

                if (this.pointEditor != null)
                    this.pointEditor.Dispose();

                if (this.themingDialog != null)
                    this.themingDialog.Dispose();
                
                // release object references
                this.stylePreview = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Edits happen inside modal dialogs rather than in the cell, so there is no pending cell
        /// value to roll back.
        /// </summary>
        protected override void Abort(int rowNum)
        {
            return;
        }

        /// <summary>
        /// Reporting success lets the grid leave the cell; changes made in the dialogs are applied
        /// by those dialogs or through the command handler.
        /// </summary>
        protected override bool Commit(CurrencyManager source, int rowNum)
        {
            return true;
        }

        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
        {
            // If the grid is read-only, we do not need to need the editor so we bail out.
            // Otherwise everything works as normal.
            if (DataGridTableStyle.DataGrid.ReadOnly || this.ReadOnly)
                return;

            // The style is read from the bound row, not from the constructor's fts. A null or
            // non-style value fails every type test and falls through to the theming branch.
            FeatureTypeStyle fts = GetColumnValueAtRow(source, rowNum) as FeatureTypeStyle;
            // The handler found for the grid goes to the editors, and the composite branch queues
            // its change on it.
            CommandHandler handler = CommandHandler.FindCommandHandler(DataGridTableStyle.DataGrid);

            // Only styles with exactly one rule get a dedicated editor; for example, an area style
            // with three rules fails this test and ends up in the theming dialog.
            if (fts is AreaTypeStyle && (fts as AreaTypeStyle).AreaRules.Count == 1)
            {
                if (this.areaEditor == null)
                {
                    // The wait cursor is shown only when the editor is first built, which is the
                    // slow step; Application_Idle puts the arrow back.
                    DataGridTableStyle.DataGrid.TopLevelControl.Cursor = Cursors.WaitCursor;
                    this.waitCursorSet = true;

                    areaEditor = new AreaEditor(handler);
                }

                // The reused editor is pointed at this row's single rule on every edit.
                areaEditor.Rule = (fts as AreaTypeStyle).AreaRules[0];
                FormsUtilities.SetupDialog(this.areaEditor);
            }
            else if (fts is LineTypeStyle && (fts as LineTypeStyle).LineRules.Count == 1)
            {
                if (this.lineEditor == null)
                {
                    DataGridTableStyle.DataGrid.TopLevelControl.Cursor = Cursors.WaitCursor;
                    this.waitCursorSet = true;

                    lineEditor = new LineEditor(handler);
                }

                lineEditor.Rule = (fts as LineTypeStyle).LineRules[0];
                FormsUtilities.SetupDialog(this.lineEditor);
            }
            else if (fts is PointTypeStyle && (fts as PointTypeStyle).PointRules.Count == 1)
            {
                if (this.pointEditor == null)
                {
                    DataGridTableStyle.DataGrid.TopLevelControl.Cursor = Cursors.WaitCursor;
                    this.waitCursorSet = true;

                    pointEditor = new PointEditor(handler);
                    // The layer is assigned once, when the editor is built, and stays in place for
                    // later edits.
                    pointEditor.Layer = this.layer;
                }

                pointEditor.Rule = (fts as PointTypeStyle).PointRules[0];
                FormsUtilities.SetupDialog(this.pointEditor);
            }
            // Handle the basic case
            else if (fts is CompositeTypeStyle && (fts as CompositeTypeStyle).CompositeRules.Count == 1)
            {
                // An unset, empty or "0" value opens the enhanced editor and returns at once; any
                // other value, such as "1", uses the legacy CompositeRuleEditor below.
                string useOldDialog = Environment.GetEnvironmentVariable("UseOldDialog");
                if (useOldDialog == null || useOldDialog == string.Empty || useOldDialog == "0")
                {
                    CompositeRule rule = (fts as CompositeTypeStyle).CompositeRules[0];
                    StyleUIUtil.ShowEnhancedStyleEditor(rule, false, context, handler, this.layer);
                    return;
                }

                if (this.compositeEditor == null)
                {
                    DataGridTableStyle.DataGrid.TopLevelControl.Cursor = Cursors.WaitCursor;
                    this.waitCursorSet = true;

                    compositeEditor = new CompositeRuleEditor();
                }

                CompositeRule r = (fts as CompositeTypeStyle).CompositeRules[0];
                this.compositeEditor.SetContents(this.context, this.layer, r, SymbolizationType.Style); // Type doesn't matter here
                // The symbolization is applied through a command only when the dialog returns OK;
                // cancelling leaves the rule as it was.
                if (DialogResult.OK == FormsUtilities.SetupDialog(this.compositeEditor))
                {
                    handler.AddCommand(new ApplyCompositeSymbolizationCommand(r, this.compositeEditor.GetSymbolization()));
                }
            }
            else if (!(fts is CompositeTypeStyle))
            {
                if (themingDialog == null)
                {
                    DataGridTableStyle.DataGrid.TopLevelControl.Cursor = Cursors.WaitCursor;
                    this.waitCursorSet = true;

                    themingDialog = new ThemingDialog(handler);
                }

                // The dialog is reused, so its contents are reassigned on every edit.
                themingDialog.SetContents(layer, fts);

                FormsUtilities.SetupDialog(themingDialog);
            }
        }

        /// <summary>
        /// Rows are 16 pixels high; the preferred cell size is 104 by 16.
        /// </summary>
        protected override int GetMinimumHeight()
        {
            return 16;
        }

        protected override int GetPreferredHeight(Graphics g, object o)
        {
            return 16;
        }

        protected override Size GetPreferredSize(Graphics g, object o)
        {
            return new Size(104, 16);
        }

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
        {
            Paint(g, bounds, source, rowNum, false);
        }

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
        {
            // The preview is built on the first paint because it needs the DPI of the Graphics;
            // later paints reuse it with that DPI.
            if (this.stylePreview == null)
            {
                this.stylePreview = new StylePreview(context.StylePreviewContext, LocalizedStrings.GetString("StylePreview.NoneText"), LocalizedStrings.GetString("StylePreview.ExpressionText"), (int)g.DpiX);
                this.stylePreview.UseFont(LocalizedStrings.GetString("StylePreview.FontName"));
                this.stylePreview.SetErrorText(LocalizedStrings.GetString("StylePreview.ErrorText"));
            }

            // determine if this cell is selected (holding control key will select multiple cells)
            DataGridCell cell = DataGridTableStyle.DataGrid.CurrentCell;
            // The cell is highlighted when the grid's current cell is on this row and its column
            // style is this same object.
            bool highlighted = (cell.RowNumber == rowNum && DataGridTableStyle.GridColumnStyles[cell.ColumnNumber] == this);

            Color backColor = (highlighted) ? Color.FromKnownColor(KnownColor.Highlight) : Color.White;
            
            FeatureTypeStyle fts = GetColumnValueAtRow(source, rowNum) as FeatureTypeStyle; 
            // The bitmap matches the cell bounds and uses the highlight color as its background
            // when the cell is selected.
            Bitmap bmp = stylePreview.CreateBitmap(fts, bounds.Width, bounds.Height, backColor,
                        bounds.Height, ShowSymbolsFor.Features);

            g.DrawImage(bmp, bounds.Left, bounds.Top);
        }

        void Application_Idle(object sender, EventArgs e)
        {
            // Idle fires once the message loop has no pending messages, so the arrow returns after
            // the editor has been built and the UI catches up.
            if (this.waitCursorSet)
            {
                DataGridTableStyle.DataGrid.TopLevelControl.Cursor = Cursors.Arrow;
                this.waitCursorSet = false;
            }
        }
    }
}
