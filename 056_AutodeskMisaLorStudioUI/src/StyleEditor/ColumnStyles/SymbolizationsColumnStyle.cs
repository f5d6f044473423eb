/*
 * Draws a data grid column of symbolization rules as a style preview with a "..." button, and on
 * edit opens a symbol editor dialog chosen by the kind of feature type style. The area, line,
 * point and older composite editors are created on first use and kept for later edits. Creating
 * one sets a wait cursor, which the Application.Idle handler resets. The preview renderer is also
 * built lazily, on first paint. Abort does nothing and Commit writes nothing back to the grid's
 * data source.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.StylePreview;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor.ColumnStyles
{
    /// <summary>Summary description for SymbolizationsColumnStyle.</summary>
    public class SymbolizationsColumnStyle : DataGridColumnStyle
    {
        private VectorLayerDefinition layer;
        private FeatureTypeStyle fts;
        private Autodesk.Gis.StylePreview.StylePreview stylePreview;
        private AreaEditor areaEditor;
        private LineEditor lineEditor;
        private PointEditor pointEditor;
        private Autodesk.Gis.UI.StyleEditor.CompositeRuleEditor compositeEditor;
        private Studio.UIContext.StudioStyleEditorContext context;
        /// <summary>
        /// True while a wait cursor set by Edit is still waiting to be reset by Application_Idle.
        /// </summary>
        bool waitCursorSet;

        public SymbolizationsColumnStyle(Studio.UIContext.StudioStyleEditorContext context, VectorLayerDefinition layer, FeatureTypeStyle fts)
        {
            this.context = context;
            this.layer = layer;
            this.fts = fts;

            // Dispose removes this subscription again; a static event would otherwise keep this
            // column style reachable.
            Application.Idle += new EventHandler(Application_Idle);
        }

        /// <summary>Clean up any resources being used.</summary>
        protected override void Dispose(bool disposing)
        {
            if( disposing )
            {
                Application.Idle -= new EventHandler(Application_Idle);

                if (this.areaEditor != null)
                {
                    this.areaEditor.Dispose();
                }
                if (this.lineEditor != null)
                {
                    this.lineEditor.Dispose();
                }
                if (this.pointEditor != null)
                {
                    this.pointEditor.Dispose();
                }
                this.stylePreview = null;
            }
            base.Dispose(disposing);
        }

        protected override void Abort(int rowNum)
        {
        }


        /// <summary>
        /// Always reports success without writing to the data source; this column has no in-cell
        /// editor whose value could be read back.
        /// </summary>
        protected override bool Commit(CurrencyManager source, int rowNum)
        {
            return true;
        }
        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
        {
            // Make sure we're not on a readlonly grid
            if (!this.DataGridTableStyle.DataGrid.ReadOnly && !this.ReadOnly)
            {
                // The cell value is the rule object itself. Each branch below casts it with as, so
                // a rule of the wrong type reaches the editor as null.
                object rule = this.GetColumnValueAtRow(source, rowNum);

                // get the underlying command handler
                Studio.UI.Command.CommandHandler handler = Studio.UI.Command.CommandHandler.FindCommandHandler(this.DataGridTableStyle.DataGrid);

                // Launch the appropriate symbol editor               
                if(fts is AreaTypeStyle)
                {
                    // Each editor is built once per column style and then reused. The wait cursor
                    // is shown only around construction and is reset later by Application_Idle.
                    if (areaEditor == null)
                    {
                        this.DataGridTableStyle.DataGrid.TopLevelControl.Cursor = Cursors.WaitCursor;
                        this.waitCursorSet = true;
                        areaEditor = new AreaEditor(handler);
                    }
                    areaEditor.Rule = rule as AreaRule;
                    FormsUtilities.SetupDialog(areaEditor);
                }
                else if (fts is LineTypeStyle)
                {
                    if (lineEditor == null)
                    {
                        this.DataGridTableStyle.DataGrid.TopLevelControl.Cursor = Cursors.WaitCursor;
                        this.waitCursorSet = true;
                        lineEditor = new LineEditor(handler);
                    }
                    lineEditor.Rule = rule as LineRule;
                    FormsUtilities.SetupDialog(lineEditor);
                }
                else if (fts is PointTypeStyle)
                {
                    if (pointEditor == null)
                    {
                        this.DataGridTableStyle.DataGrid.TopLevelControl.Cursor = Cursors.WaitCursor;
                        this.waitCursorSet = true;
                        pointEditor = new PointEditor(handler);
                        // The layer is fixed for this column style, so assigning it once at
                        // creation covers every later edit.
                        pointEditor.Layer = layer;
                    }
                    pointEditor.Rule = rule as PointRule;
                    FormsUtilities.SetupDialog(pointEditor);
                }
                else if (fts is CompositeTypeStyle)
                {
                    // There is only one composite rule at a time
                    // for a given FeatureTypeStyle.
                    // Thus, clicking into a cell must correspond to the only composite rule 
                    // for the given FTS
                    string useOldDialog = System.Environment.GetEnvironmentVariable("UseOldDialog");
                    // If UseOldDialog is unset, empty or "0", the enhanced editor is used; any
                    // other value, for example "1", selects the older CompositeRuleEditor.
                    if ((useOldDialog == null) || (useOldDialog == string.Empty) || (useOldDialog == "0"))
                    {
                        // A direct cast, unlike the as cast in the other branch: the cell must
                        // hold a CompositeRule here, or an InvalidCastException is thrown.
                        CompositeRule rule1 = (CompositeRule)this.GetColumnValueAtRow(source, rowNum);
                        StyleUIUtil.ShowEnhancedStyleEditor(rule1, this.ReadOnly, context, handler, layer);
                    }
                    else
                    {
                        if (compositeEditor == null)
                        {
                            this.DataGridTableStyle.DataGrid.TopLevelControl.Cursor = Cursors.WaitCursor;
                            this.waitCursorSet = true;
                            compositeEditor = new Autodesk.Gis.UI.StyleEditor.CompositeRuleEditor();
                        }
                        CompositeRule compositeRule = rule as CompositeRule;
                        compositeEditor.SetContents(context, layer, compositeRule, Autodesk.Gis.UI.StyleEditor.SymbolizationType.Style);
                        // Only an OK result records a change, as an
                        // ApplyCompositeSymbolizationCommand added to the command handler.
                        if (DialogResult.OK == FormsUtilities.SetupDialog(compositeEditor))
                        {
                            // Add a command to the global manager
                            handler.AddCommand(new ApplyCompositeSymbolizationCommand(compositeRule, compositeEditor.GetSymbolization()));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The fixed 16-pixel height matches the 16×16 button drawn in Paint.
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
            // A width of 104 leaves 88 pixels for the preview beside the 16-pixel button.
            return new Size(104, 16);
        }
        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
        {
            this.Paint(g, bounds, source, rowNum, false);
        }
        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
        {
            // Built on the first paint using that Graphics' DPI; later paints reuse it even if
            // their DPI differs.
            if (this.stylePreview == null)
            {
                this.stylePreview = new Autodesk.Gis.StylePreview.StylePreview(context.StylePreviewContext, 
                    LocalizedStrings.GetString("StylePreview.NoneText"), 
                    LocalizedStrings.GetString("StylePreview.ExpressionText"), 
                    (int)g.DpiX);
                this.stylePreview.UseFont(LocalizedStrings.GetString("StylePreview.FontName"));
                this.stylePreview.SetErrorText(LocalizedStrings.GetString("StylePreview.ErrorText"));
            }

            // Create the solid brush for painting the background
            DataGridCell current = this.DataGridTableStyle.DataGrid.CurrentCell;
            // The cell counts as selected only when both the grid's current row and current column
            // are this cell's.
            bool selected = (current.RowNumber == rowNum && this.DataGridTableStyle.GridColumnStyles[current.ColumnNumber] == this);
            Color colorKnownColor = selected ? Color.FromKnownColor(KnownColor.Highlight) : Color.White;
            // The same color is also passed to CreateBitmap below as the preview's color argument.
            SolidBrush brush = new SolidBrush(colorKnownColor);

            // Draw the background
            g.FillRectangle(brush, bounds);
            brush.Dispose();

            // Create the rectangle for the button
            Rectangle buttonBounds = new Rectangle(bounds.Right - 16, bounds.Bottom - 16, 16, 16);

            // Draw the button
            PushButtonState state = this.ReadOnly ? PushButtonState.Disabled : PushButtonState.Normal;
            // The button occupies the bottom-right 16×16 corner of the cell; for bounds
            // (0,0,104,16) it lands at (88,0).
            ButtonRenderer.DrawButton(g, buttonBounds, state);
            Color textColor = this.ReadOnly ? SystemColors.GrayText : this.DataGridTableStyle.DataGrid.ForeColor;
            TextRenderer.DrawText(g, "...", this.DataGridTableStyle.DataGrid.Font, buttonBounds, textColor);

            // Paint rest with style preview
            Rectangle previewBounds = new Rectangle(bounds.X, bounds.Y, bounds.Width - 16, bounds.Height);
            // The preview fills the width left of the button, so a 104-pixel cell gets an 88×16
            // bitmap at its left edge. The cell value must be a Rule or this cast throws.
            Rule rule = (Rule)this.GetColumnValueAtRow(source, rowNum);
            Bitmap icon = stylePreview.CreateBitmap(rule, previewBounds.Width, previewBounds.Height, colorKnownColor, ShowSymbolsFor.Features);
            g.DrawImage(icon, previewBounds.Left, previewBounds.Top);
        }

        /// <summary>
        /// Runs on every idle pass but acts only once after Edit sets the flag, restoring the arrow
        /// cursor on the grid's top-level control.
        /// </summary>
        void Application_Idle(object sender, EventArgs e)
        {
            if(this.waitCursorSet)
            {
                this.DataGridTableStyle.DataGrid.TopLevelControl.Cursor = Cursors.Arrow;
                this.waitCursorSet = false;
            }
        }
    }
}
