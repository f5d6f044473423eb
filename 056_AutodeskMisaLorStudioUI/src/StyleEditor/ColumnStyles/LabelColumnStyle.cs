/*
 * Grid column style for a style editor table: each row's rule is shown as a rendered style preview
 * with a small ellipsis button, and editing the cell opens a label or composite-rule editor.
 * Painting and editing both read the row's Rule through GetColumnValueAtRow, and the editors and
 * preview renderer are created on first use and then reused. A wait cursor shown while an editor
 * is built is reset on the next Application.Idle. The label editor is kept in step with the
 * feature type style through that style's ModelChanged event.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.StylePreview;
using Autodesk.Gis.UI.StyleEditor;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.UIContext;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor.ColumnStyles
{
    public class LabelColumnStyle : DataGridColumnStyle
    {
        VectorLayerDefinition layer;
        FeatureTypeStyle fts;
        StylePreview stylePreview = null;
        LabelEditor labelEditor = null;
        CompositeRuleEditor compositeEditor = null;
        StudioStyleEditorContext context;
        /// <summary>
        /// True between showing a wait cursor in Edit and resetting it in Application_Idle.
        /// </summary>
        bool waitCursorSet = false;
        /// <summary>
        /// Rule last painted; it starts as an empty AreaRule and is replaced by the row's rule on
        /// each Paint, before the preview is drawn.
        /// </summary>
        Rule rule = null;

        public LabelColumnStyle(StudioStyleEditorContext context, VectorLayerDefinition layer, FeatureTypeStyle fts)
        {
            this.context = context;
            this.layer = layer;
            this.fts = fts;
            this.fts.ModelChanged += new EventHandler(this.fts_ModelChanged);
            this.rule = new AreaRule();

            // Application.Idle is a static event that holds this object until Dispose removes the
            // handler.
            Application.Idle += Application_Idle;
        }

        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                Application.Idle -= Application_Idle;
                if (labelEditor != null)
                    labelEditor.Dispose();
                this.stylePreview = null;
            }

            base.Dispose(disposing);
        }

        protected override void Abort(Int32 rowNum)
        {
        }

        /// <summary>
        /// Changes go through the editor dialogs and the command handler, not the cell, so there is
        /// nothing to write back and the commit always reports success.
        /// </summary>
        protected override Boolean Commit(CurrencyManager source, Int32 rowNum)
        {
            return true;
        }

        protected override void Edit(CurrencyManager source, Int32 rowNum, Rectangle bounds, Boolean readOnly, String instantText, Boolean cellIsVisible)
        {
            if (this.DataGridTableStyle.DataGrid.ReadOnly || this.ReadOnly)
            {
                return;
            }

            if (this.fts is CompositeTypeStyle)
            {
                // Any non-empty value other than "0", such as "1", selects the CompositeRuleEditor
                // dialog; when unset or "0", the enhanced style editor opens.
                string UseOldDialog = Environment.GetEnvironmentVariable("UseOldDialog");
                if ((UseOldDialog != null) && (UseOldDialog != String.Empty) && (UseOldDialog != "0"))
                {
                    // Create the new editor if it doesn't exist
                    if (this.compositeEditor == null)
                    {
                        // Application_Idle resets this cursor when the message loop next goes
                        // idle.
                        this.DataGridTableStyle.DataGrid.TopLevelControl.Cursor = Cursors.WaitCursor;
                        waitCursorSet = true;

                        this.compositeEditor = new CompositeRuleEditor();
                    }

                    CommandHandler ch = CommandHandler.FindCommandHandler(this.DataGridTableStyle.DataGrid);
                    Rule rule = (Rule)this.GetColumnValueAtRow(source, rowNum);

                    this.compositeEditor.SetContents(context, layer, rule as CompositeRule, SymbolizationType.TextLabel);
                    // The rule changes only when the dialog returns OK, by adding a command to the
                    // grid's command handler.
                    if (DialogResult.OK == FormsUtilities.SetupDialog(this.compositeEditor))
                        ch.AddCommand(new ApplyCompositeSymbolizationCommand(rule as CompositeRule, this.compositeEditor.GetSymbolization()));
                }
                else
                {
                    CompositeRule comprule = (CompositeRule)this.GetColumnValueAtRow(source, rowNum);

                    StyleUIUtil.ShowEnhancedStyleEditor(comprule, true,
                                                        this.context,
                                                        CommandHandler.FindCommandHandler(this.DataGridTableStyle.DataGrid),
                                                        layer);
                }
            }
            else
            {
                // Create the new editor if it doesn't exist
                if (this.labelEditor == null)
                {
                    this.DataGridTableStyle.DataGrid.TopLevelControl.Cursor = Cursors.WaitCursor;
                    waitCursorSet = true;

                    CommandHandler ch = CommandHandler.FindCommandHandler(this.DataGridTableStyle.DataGrid);
                    this.labelEditor = new LabelEditor(ch);

                    labelEditor.Layer = this.layer;
                    labelEditor.FeatureTypeStyle = this.fts;
                }

                Rule rule;
                rule = (Rule)this.GetColumnValueAtRow(source, rowNum);
                this.labelEditor.Rule = rule;
                FormsUtilities.SetupDialog(this.labelEditor);
            }
        }

        /// <summary>
        /// Rows are kept 16 pixels high to fit the 16-by-16 button.
        /// </summary>
        protected override Int32 GetMinimumHeight()
        {
            return 16;
        }

        protected override Int32 GetPreferredHeight(Graphics g, object value)
        {
            return 16;
        }

        protected override Size GetPreferredSize(Graphics g, object value)
        {
            return new Size(104, 16);
        }

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, Int32 rowNum)
        {
            this.Paint(g, bounds, source, rowNum, false);
        }

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, Int32 rowNum, Boolean alignToRight)
        {
            // Created on the first paint because it needs the DPI of the Graphics being painted;
            // later paints reuse it.
            if (this.stylePreview == null)
            {
                stylePreview = new StylePreview(context.StylePreviewContext, LocalizedStrings.GetString("StylePreview.NoneText"),
                                                                             LocalizedStrings.GetString("StylePreview.ExpressionText"),
                                                                             (int)g.DpiX);
                stylePreview.UseFont(LocalizedStrings.GetString("StylePreview.FontName"));
                stylePreview.SetErrorText(LocalizedStrings.GetString("StylePreview.ErrorText"));
            }

            DataGridCell currentCell = this.DataGridTableStyle.DataGrid.CurrentCell;
            // The cell is highlighted only when the grid's current cell is in this row and this
            // column.
            Boolean isSelected = (currentCell.RowNumber == rowNum && this.DataGridTableStyle.GridColumnStyles[currentCell.ColumnNumber] == this);
            Color bkgcolor = (isSelected ? System.Drawing.Color.FromKnownColor(KnownColor.Highlight) : System.Drawing.Color.White);

            SolidBrush sb = new SolidBrush(bkgcolor);
            g.FillRectangle(sb, bounds);
            sb.Dispose();

            // The button square sits in the cell's bottom-right corner; for bounds (0, 0, 104, 16)
            // it lands at (88, 0).
            Rectangle r = new Rectangle(bounds.Right - 16, bounds.Bottom - 16, 16, 16);
            PushButtonState state = this.ReadOnly ? PushButtonState.Disabled : PushButtonState.Normal;
            ButtonRenderer.DrawButton(g, r, state);

            Color textColor = this.ReadOnly ? SystemColors.GrayText : this.DataGridTableStyle.DataGrid.ForeColor;
            TextRenderer.DrawText(g, "...", this.DataGridTableStyle.DataGrid.Font, r, textColor);

            rule = (Rule)this.GetColumnValueAtRow(source, rowNum);
            // Composite rules whose symbolization is annotation get no preview, which leaves just
            // the button.
            if (!(rule is CompositeRule) ||
                        !Autodesk.Gis.Utility.StandardSymbols.SymbolizationIsAnnotation(this.context.UtilityContext, (rule as CompositeRule).CompositeSymbolization))
            {
                // The preview area excludes the button's 16 pixels, so a 104-wide cell gives an
                // 88-wide preview.
                Rectangle r2 = new Rectangle(bounds.X, bounds.Y, bounds.Width - 16, bounds.Height);

                Bitmap preview = this.stylePreview.CreateBitmap(this.rule, r2.Width, r2.Height,
                                                                bkgcolor, ShowSymbolsFor.AllSymbols);
                g.DrawImage(preview, r2.Left, r2.Top);
            }
        }

        void Application_Idle(object sender, EventArgs e)
        {
            // Only the first idle after an editor is built resets the cursor; other idle events
            // return at once.
            if (!waitCursorSet)
                return;

            this.DataGridTableStyle.DataGrid.TopLevelControl.Cursor = Cursors.Arrow;
            waitCursorSet = false;
        }

        void fts_ModelChanged(object pSource, EventArgs pArgs)
        {
            // Passes the style to the cached editor again whenever the model reports a change;
            // nothing happens before the editor exists.
            if (labelEditor != null)
                labelEditor.FeatureTypeStyle = this.fts;
        }
    }
}
