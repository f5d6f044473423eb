/*
 * Draws each row's filter expression in a DataGrid column next to a "..." button, and edits it
 * through a modal expression editor dialog. Paint reads the Rule bound to the row and shows its
 * Filter text, or a localized default when the filter is empty. Edit opens the editor, which is
 * created on first use and then reused. When the dialog returns OK, Edit adds a SetPropertyCommand
 * to the grid's command handler instead of writing through the grid's own edit cycle, which is why
 * Commit and Abort do nothing.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Windows.Forms.VisualStyles;

using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.MisaLor.Studio.UIContext;
using Autodesk.MisaLor.Studio.SpatialContextUI;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.Gis.UI.ExpressionEditor;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor.ColumnStyles
{
    public class FilterColumnStyle : DataGridColumnStyle
    {
        /// <summary>
        /// Names the Rule property that the command built in Edit sets.
        /// </summary>
        const string PROP_FILTER = "Filter";

        VectorLayerDefinition layer;

        /// <summary>
        /// Created on the first Edit, reused for every later row, and disposed in Dispose.
        /// </summary>
        ExpressionEditorUI expressionEditor;

        StudioStyleEditorContext context;
        bool waitCursorSet;
        public FilterColumnStyle(StudioStyleEditorContext context, VectorLayerDefinition layer)
        {
            this.context = context;
            this.layer = layer;

            // Application.Idle is a static event, so this handler stays attached until Dispose
            // removes it.
            Application.Idle += Application_Idle;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Without this, the static Idle event would keep a reference to this column style
                // after the grid is gone.
                Application.Idle -= Application_Idle;

                if (expressionEditor != null)
                    expressionEditor.Dispose();
            }

            base.Dispose(disposing);
        }

        protected override void Abort(int rowNum)
        {
        }

        /// <summary>
        /// Nothing is held back for the grid to write: a confirmed change is applied through the
        /// command added in Edit.
        /// </summary>
        protected override bool Commit(CurrencyManager source, int rowNum)
        {
            return true;
        }

        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
        {
            // On a read-only grid, an edit request opens no dialog and changes nothing.
            if (!this.DataGridTableStyle.DataGrid.ReadOnly)
            {
                Rule rule = GetColumnValueAtRow(source, rowNum) as Rule;

                //ExpressionEditor
                if (expressionEditor == null)
                {
                    // All this waffle with showing wait cursors is to try and have even the first load of the expression editor come up quickly.
                    // With the current implementation of the expression editor, having to make it the cursor a wait cursor is not enough.
                    this.DataGridTableStyle.DataGrid.TopLevelControl.Cursor = Cursors.WaitCursor;
                    expressionEditor = new ExpressionEditorUI(this.context.ExpressionEditorContext);
                    this.DataGridTableStyle.DataGrid.TopLevelControl.Cursor = Cursors.Arrow;
                }

                // The options are set again on every edit because one editor instance serves all
                // rows, and the rebuild applies them before the dialog is shown.
                expressionEditor.EvaluatorContext.UIOptions = OptionsInterfaceType.None;
                expressionEditor.EvaluatorContext.ExpectedResultType = ExpectedResultType.Filter;
                expressionEditor.ForceRebuildUserInterface();

                // Loads the rule's current filter so the dialog opens on the existing expression.
                expressionEditor.ExpressionValue = rule.Filter;
                
                // Only OK applies the new expression; any other result leaves the rule unchanged.
                if (FormsUtilities.SetupDialog(expressionEditor) == DialogResult.OK)
                {
                    CommandHandler ch = CommandHandler.FindCommandHandler(this.DataGridTableStyle.DataGrid);
                    ch.AddCommand(new SetPropertyCommand(rule, PROP_FILTER, this.expressionEditor.ExpressionValue, LocalizedStrings.GetString("FeatureTypeStyleEditor.FilterChange")));
                }
            }
        }


        /// <summary>
        /// The fixed 16 px height matches the 16×16 button drawn in Paint.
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
            SolidBrush oBackBrush, oForeBrush;

            // Set up colors to use.
            DataGridCell cell = this.DataGridTableStyle.DataGrid.CurrentCell;
            // The highlight colours are used only for the current cell, meaning the same row and
            // this column style at the current column index.
            if ((cell.RowNumber == rowNum) && (this.DataGridTableStyle.GridColumnStyles[cell.ColumnNumber] == this))
            {
                oForeBrush = new SolidBrush(System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.HighlightText));
                oBackBrush = new SolidBrush(System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Highlight));
            }
            else
            {
                oForeBrush = new SolidBrush(Color.Black);
                oBackBrush = new SolidBrush(Color.White);
            }

            g.FillRectangle(oBackBrush, bounds);

            //Render the button
            Rectangle buttonBounds = new Rectangle(bounds.Right - 16, bounds.Bottom - 16, 16, 16);
            //Determine Button State
            PushButtonState state = (this.ReadOnly) ? PushButtonState.Disabled : PushButtonState.Normal;
            ButtonRenderer.DrawButton(g, buttonBounds, state);
            Color forecolor = (this.ReadOnly) ? SystemColors.GrayText : DataGridTableStyle.DataGrid.ForeColor;
            TextRenderer.DrawText(g, "...", DataGridTableStyle.DataGrid.Font, buttonBounds, forecolor);

            //Draw Readout Expression
            Font f = new Font("microsoft sans serif", 8.0f);

            Rule rule = GetColumnValueAtRow(source, rowNum) as Rule;

            // The text is inset 2 px and loses 20 px of width so it stops short of the button; a
            // 100 px wide cell leaves 80 px for text.
            Rectangle textRect = new Rectangle(bounds.X + 2, bounds.Y + 2, bounds.Width - 20, bounds.Height - 4);
            // An empty filter shows a localized placeholder instead of a blank cell.
            if (rule.Filter == "")
                g.DrawString(LocalizedStrings.GetString("FilterColumnStyle.Default"), f, oForeBrush, textRect);
            else
                g.DrawString(rule.Filter, f, oForeBrush, textRect);

            // Both brushes are created anew on every paint, so they are released here.
            oForeBrush.Dispose();
            oBackBrush.Dispose();
        }

        /// <summary>
        /// On the next idle pass after the flag is set, the top-level cursor goes back to the arrow
        /// and the flag is cleared.
        /// </summary>
        void Application_Idle(object sender, EventArgs e)
        {
            if (waitCursorSet)
            {
                this.DataGridTableStyle.DataGrid.TopLevelControl.Cursor = Cursors.Arrow;
                waitCursorSet = false;
            }
        }
    }
}
