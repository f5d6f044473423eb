/*
 * A DataGrid column that edits the Value of an ApplicationDefinitionParameterPair through one
 * shared ComboBox, which is added to the grid on first edit and offers "$CurrentSelection" as a
 * preset entry. Edit places the combo over the cell with the pair's current value. Commit hides it
 * and pushes any change as an undoable SetPropertyCommand through the editor's CommandHandler,
 * while Abort hides it without touching the model. Cells that aren't being edited are drawn as
 * plain text.
 */
using Autodesk.Gis.ObjectModels.ApplicationDefinition;
using System;
using System.Windows.Forms;
using System.Drawing;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    /// <summary>
    /// Custom column style for the parameter pair key/edit controls
    /// </summary>
    public class ApplicationDefinitionValueColumnStyle : DataGridColumnStyle
    {
        private ApplicationDefinitionKeyValuePairEditor editor;
        /// <summary>
        /// One combo serves every row. It is repositioned on each Edit and disposed together with
        /// the column.
        /// </summary>
        private ComboBox comboBox;

        public ApplicationDefinitionValueColumnStyle(ApplicationDefinitionKeyValuePairEditor editor)
        {
            this.editor = editor;
            this.comboBox = new ComboBox();
            this.comboBox.Items.Add("$CurrentSelection");
            this.comboBox.Visible = false;
        }

        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
        {
            // A row with no pair, such as a new row, gets an empty combo text.
            ApplicationDefinitionParameterPair c = this.editor.GetPair(rowNum);

            // The combo is parented to the grid only once, on the first edit.
            if (!this.DataGridTableStyle.DataGrid.Controls.Contains(comboBox))
            {
                this.DataGridTableStyle.DataGrid.Controls.Add(comboBox);
            }

            this.comboBox.Text = (c != null) ? c.Value : null;

            this.comboBox.Bounds = bounds;

            this.comboBox.Visible = true;
            this.comboBox.Focus();
        }

        protected override void Abort(int rowNum)
        {
            // The typed text is discarded; only Commit writes to the model.
            this.comboBox.Visible = false;
        }

        protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle bounds, CurrencyManager source, int rowNum)
        {
            this.Paint(g, bounds, source, rowNum, false);
        }

        protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
        {
            // Draw Control Area 
            SolidBrush backBrush = new SolidBrush(SystemColors.Window);
            // Fills the cell with the window colour, then draws the row's value offset by one
            // pixel. The column value is assumed to be a string.
            g.FillRectangle(backBrush, bounds);
            backBrush.Dispose();

            // Draw Value Inside
            string value = (string)GetColumnValueAtRow(source, rowNum);
            backBrush = new SolidBrush(SystemColors.WindowText);
            g.DrawString(value, this.DataGridTableStyle.DataGrid.Font, backBrush, bounds.X + 1, bounds.Y + 1);
            backBrush.Dispose();
        }

        public void UpdateModel(int rowNum)
        {
            ApplicationDefinitionParameterPair c = this.editor.GetPair(rowNum);
            // A command is created only when the text differs, so an unchanged commit adds no undo
            // entry. Rows without a pair are ignored.
            if (c != null && this.comboBox.Text != c.Value)
            {
                CommandHandler handler = CommandHandler.FindCommandHandler(this.editor);
                handler.AddCommand(new SetPropertyCommand(c, "Value", this.comboBox.Text, LocalizedStrings.GetString("ApplicationDefinition.ParameterValueChange")));
            }
        }

        protected override bool Commit(CurrencyManager source, int rowNum)
        {
            // A commit with the combo hidden, where no edit is in progress, leaves the model
            // alone. The method always reports success to the grid.
            if (this.comboBox.Visible)
            {
                this.comboBox.Visible = false;
                UpdateModel(rowNum);
            }

            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.comboBox.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override int GetMinimumHeight()
        {
            // Rows are a fixed 20 pixels high, with a preferred width of 104.
            return 20;
        }

        protected override int GetPreferredHeight(Graphics g, object o)
        {
            return 20;
        }

        protected override Size GetPreferredSize(Graphics g, object o)
        {
            return new Size(104, 20);
        }
    }
}
