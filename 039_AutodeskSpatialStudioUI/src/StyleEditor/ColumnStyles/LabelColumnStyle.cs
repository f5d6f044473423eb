/*
 * Shows each rule cell of a style grid as a preview image with a "..." button, and opens a modal
 * editor when the cell is edited. Paint reads the row's Rule, fills the background, draws the
 * button, then draws a bitmap from a StylePreview that is created on first paint. A composite rule
 * with annotation symbolization gets no preview. Edit picks the enhanced style editor, a reused
 * CompositeRuleEditor or a reused LabelEditor, depending on the style type and the UseOldDialog
 * environment variable. Creating an editor sets a wait cursor, which the idle callback registered
 * in the constructor turns back to the arrow.
 */
namespace Autodesk.Spatial.Studio.UI.StyleEditor.ColumnStyles
{
	using System;
	using System.Windows.Forms;
	using System.Windows.Forms.VisualStyles;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Runtime.InteropServices;
    using Autodesk.Gis.ObjectModels.LayerDefinition;
	using Autodesk.Gis.UI.StyleEditor;
	using Autodesk.Gis.StylePreview;
	using Autodesk.Spatial.Studio.UI;
	using LabelEditor = Autodesk.MisaLor.Studio.UI.StyleEditor.LabelEditor;
	using Autodesk.MisaLor.Studio.UI.Command;
	using Autodesk.Spatial.Studio.UI.Forms;
    using Autodesk.Gis.Utility;
    

    public class LabelColumnStyle : DataGridColumnStyle, IdleInterface
    {
        VectorLayerDefinition layer;
        FeatureTypeStyle fts;
        StylePreview stylePreview;
        LabelEditor labelEditor;
        CompositeRuleEditor compositeEditor;

        /// <summary>
        /// True from the moment an editor is created under the wait cursor until the next idle
        /// callback restores the arrow.
        /// </summary>
        bool waitCursorSet;        
        /// <summary>
        /// Paint overwrites this with the rule of the row being drawn, so the AreaRule from the
        /// constructor only holds until the first paint.
        /// </summary>
        Rule rule;

        /// <summary>
        /// Default sizes, replaced in the constructor by values scaled from the column's font
        /// height.
        /// </summary>
        int buttonWidth = 18;
        int buttonHeight = 16;

        const double RATIO_BUTTON_FONT = 1.2;
        const double RATIO_WIDTH_HEIGHT = 1.125;
        IStyleEditorContext context;
        /// <summary>
        /// Backing fields for the IdleInterface properties that the idle manager reads.
        /// </summary>
        bool m_bIdleRequested;
        int  m_iPriority;

        //---------------------------------------------------------------------
        [DllImport("USER32.dll", EntryPoint = "EnableWindow")]
        private static extern int EnableWindow(IntPtr hWnd, int enable);

        //---------------------------------------------------------------------
        bool IdleInterface.IdleRequested
        {
            get { return m_bIdleRequested; }
            set { m_bIdleRequested = value; }
        }
        int IdleInterface.Priority
        {
            get { return m_iPriority; }
            set { m_iPriority = value; }
        }

        //---------------------------------------------------------------------
        public event EventHandler  ApplyButtonPressed;

        //---------------------------------------------------------------------
        public LabelColumnStyle(IStyleEditorContext context, VectorLayerDefinition layer, FeatureTypeStyle fts)
        {
            // Registers for idle callbacks at priority 0 so Application_Idle can reset the cursor;
            // Dispose unregisters.
            IdleManager.Instance().AddIdle(this, 0);
            this.context = context;
            this.layer = layer;
            this.fts = fts;
            // The subscription lasts until Dispose, and keeps the label editor's FeatureTypeStyle
            // in step with model changes.
            this.fts.ModelChanged += new EventHandler(fts_ModelChanged);
            rule = new AreaRule();
            // Worked example: a FontHeight of 13 gives Convert.ToInt32(15.6) = 16 for the height
            // and Convert.ToInt32(18.0) = 18 for the width, the same as the defaults.
            buttonHeight = Convert.ToInt32((FontHeight * RATIO_BUTTON_FONT));
            buttonWidth = Convert.ToInt32((buttonHeight * RATIO_WIDTH_HEIGHT));
        }

        //---------------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unregisters first, so the idle manager makes no further calls into a column that
                // is being torn down.
                IdleManager.Instance().RemoveIdle(this);

                if (labelEditor != null)
                {
                    labelEditor.Dispose();
                    labelEditor = null;
                }
                // Removing a new delegate works because delegates compare equal when they share
                // the same target and method.
                fts.ModelChanged -= new EventHandler(fts_ModelChanged);
                layer = null;
                fts = null;
                stylePreview = null;
            }

            base.Dispose(disposing);
        }

        //---------------------------------------------------------------------
        protected override void Abort(int rowNum)
        {
        }

        //---------------------------------------------------------------------
        protected override bool Commit(CurrencyManager source, int rowNum)
        {
            // Always reports success without writing anything: this column never changes the
            // grid's stored value itself.
            return true;
        }

        //---------------------------------------------------------------------
        protected override void Edit(CurrencyManager source, int rowNum,
                                     Rectangle bounds, bool readOnly,
                                     string instantText, bool cellIsVisible)
        {
            // Both the grid and the column must be writable; otherwise editing the cell does
            // nothing.
            if (!this.DataGridTableStyle.DataGrid.ReadOnly && !this.ReadOnly)
            {
                if (fts is CompositeTypeStyle)
                {
                    string envvar = Environment.GetEnvironmentVariable("UseOldDialog");
                    // An unset, empty or "0" value picks the enhanced editor and returns early.
                    // Any other value falls through to the older CompositeRuleEditor dialog.
                    if (envvar == null || envvar == string.Empty || envvar == "0")
                    {
                        CommandHandler ch = CommandHandler.FindCommandHandler(this.DataGridTableStyle.DataGrid);
                        // The "as" cast gives null when the cell does not hold a CompositeRule.
                        CompositeRule cr = this.GetColumnValueAtRow(source, rowNum) as CompositeRule;
                        StyleUIUtil.ShowEnhancedStyleEditor(cr, true, context, ch, ApplyButtonPressed, this.layer, false);
                        return;
                    }
                    // The composite dialog is built once and reused for later edits, so only its
                    // first creation shows the wait cursor.
                    if (compositeEditor == null)
                    {
						WaitCursorHandler.SetCursor(this.DataGridTableStyle.DataGrid, Cursors.WaitCursor);
                        waitCursorSet = true;
						compositeEditor = new CompositeRuleEditor();
						compositeEditor.ShowIcon = false;
                    }
                    CommandHandler ch2 = CommandHandler.FindCommandHandler(this.DataGridTableStyle.DataGrid);
                    Rule owner = (Rule)this.GetColumnValueAtRow(source, rowNum);
                    compositeEditor.SetContents(context, layer, ( owner as CompositeRule ), SymbolizationType.Annotation);
                    // Only OK applies the change, and it does so by queuing an
                    // ApplyCompositeSymbolizationCommand on the grid's command handler rather than
                    // by setting the rule directly.
                    if (DialogResult.OK == FormsUtilities.SetupDialog(compositeEditor))
                    {
						ch2.AddCommand(new ApplyCompositeSymbolizationCommand(( owner as CompositeRule ), compositeEditor.GetSymbolization()));
                    }
                }
                else
                {
                    // The label editor is built once with the layer and style and then reused.
                    // Setting m_bIdleRequested asks for the idle callback that clears the wait
                    // cursor.
                    if (labelEditor == null)
                    {
						WaitCursorHandler.SetCursor(this.DataGridTableStyle.DataGrid, Cursors.WaitCursor);
                        waitCursorSet = true;
						CommandHandler ch = CommandHandler.FindCommandHandler(this.DataGridTableStyle.DataGrid);
						labelEditor = new LabelEditor(ch);
                        labelEditor.Layer = layer;
                        labelEditor.FeatureTypeStyle = fts;
                        m_bIdleRequested = true;
                    }
                    Rule currentRule = (Rule)this.GetColumnValueAtRow(source, rowNum);
                    // Each edit points the shared editor at this row's rule before showing it
                    // modally.
                    labelEditor.Rule = currentRule;
                    DialogResult dr = FormsUtilities.SetupDialog(labelEditor);
                }
            }
        }

        //---------------------------------------------------------------------
        protected override int GetMinimumHeight()
        {
            return 16;
        }

        //---------------------------------------------------------------------
        protected override int GetPreferredHeight(Graphics g, object o)
        {
            return 16;
        }

        //---------------------------------------------------------------------
        protected override Size GetPreferredSize(Graphics g, object o)
        {
            return new Size(104, 16);
        }

        //---------------------------------------------------------------------
        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
        {
            this.Paint(g, bounds, source, rowNum, false);
        }

        //---------------------------------------------------------------------
        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
        {
            // Created on first paint because it needs the DPI of the Graphics being drawn on.
            // Later paints reuse it with that first DPI.
            if (stylePreview == null)
            {
                stylePreview = new StylePreview(
                    context.StylePreviewContext,
                    LocalizedStringsS.GetString("StylePreview.NoneText"),
                    LocalizedStringsS.GetString("StylePreview.ExpressionText"),
                    (int) g.DpiX);
            }

            DataGridCell cell = this.DataGridTableStyle.DataGrid.CurrentCell;

            // The cell is highlighted only when the grid's current cell is in this row and in this
            // column.
            bool inFocus = ((cell.RowNumber == rowNum) && (this.DataGridTableStyle.GridColumnStyles[cell.ColumnNumber] == this));
            Color back = inFocus ? Color.FromKnownColor(KnownColor.Highlight) : Color.White;

            //paint the background
            SolidBrush backBrush = new SolidBrush(back);
            g.FillRectangle(backBrush, bounds);
            backBrush.Dispose();

            // The button sits in the bottom-right corner of the cell. For example, bounds
            // (0,0,104,16) with an 18x16 button gives (86,0,18,16).
            Rectangle buttonRect = new Rectangle(bounds.Right - buttonWidth, bounds.Bottom - buttonHeight, buttonWidth, buttonHeight);

            // A read-only column draws the button as disabled and its text in gray.
            PushButtonState state = this.ReadOnly ? PushButtonState.Disabled : PushButtonState.Normal;
            ButtonRenderer.DrawButton(g, buttonRect, state);

            Color textColor = this.ReadOnly ? SystemColors.GrayText : this.DataGridTableStyle.DataGrid.ForeColor;
            TextRenderer.DrawText(g, "...", this.DataGridTableStyle.DataGrid.Font, buttonRect, textColor);

            this.rule = (Rule)this.GetColumnValueAtRow(source, rowNum);
            if (rule is CompositeRule) // Need to check if there is an annotation symbol, since this has no preview.
            {
                if ( StandardSymbols.SymbolizationIsAnnotation( context.UtilityContext, ( rule as CompositeRule).CompositeSymbolization) )
				{
					// The background and button are already painted, so the cell shows only those.
					return;
				}
            }

            // The preview takes the cell minus the button width: a 104-pixel cell with an 18-pixel
            // button leaves 86 pixels.
            Rectangle drawingRect = new Rectangle(bounds.X, bounds.Y, bounds.Width - buttonWidth, bounds.Height);

            //get the bitmap of the carring contents 
            // The preview bitmap is drawn but never disposed here.
            Bitmap bmp = stylePreview.CreateBitmap(rule, drawingRect.Width, drawingRect.Height, back, ShowSymbolsFor.AllSymbols);
            g.DrawImage(bmp, drawingRect.Left, drawingRect.Top);
    }

        //---------------------------------------------------------------------
        private void fts_ModelChanged(object pSource, EventArgs pArgs)
        {
            // Until Edit creates the editor there is nothing to update; the editor is given fts
            // when it is created.
            if (labelEditor != null)
            {
                labelEditor.FeatureTypeStyle = fts;
            }
        }

        //---------------------------------------------------------------------
        void IdleInterface.Application_Idle(System.Object sender, System.EventArgs e)
        {
            // Runs on every idle callback, but does nothing unless an editor creation set the wait
            // cursor.
            if (waitCursorSet)
            {
                WaitCursorHandler.SetCursor(this.DataGridTableStyle.DataGrid, Cursors.Arrow);
                waitCursorSet = false;
            }
        }

    }
}
