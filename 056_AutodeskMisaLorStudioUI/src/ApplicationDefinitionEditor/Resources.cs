/*
 * Two DataGrid column styles edit the result columns of an application definition, using an editor
 * that maps each grid row to a result column object. The title column reuses the grid's text box.
 * On each edit it binds that box to the editor's command handler with a set-property command for
 * the row's column Name, and it unbinds the box when focus leaves or the next edit starts. The
 * property column shows a drop-down list of property names over the cell being edited. On commit
 * it gives the handler a set-property command for Property. Both styles reach the command handler
 * through the editor rather than assigning values on the column directly.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    public class ApplicationDefinitionTitleColumnStyle : DataGridTextBoxColumn
    {
        private ApplicationDefinitionResultColumnEditor editor;

        public ApplicationDefinitionTitleColumnStyle(ApplicationDefinitionResultColumnEditor editor)
        {
            this.editor = editor;
            
            TextBox.Leave += new EventHandler(TextBox_Leave);
        }

        /// <summary>
        /// Deregistering first stops the shared TextBox from staying bound to an earlier row's
        /// command. If the row has no result column, the box is left unbound and typing there
        /// creates no command.
        /// </summary>
        protected override void Edit(CurrencyManager source, int rowNum, System.Drawing.Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
        {
            Command.CommandHandler handler = Command.CommandHandler.FindCommandHandler(editor);
            handler.DeregisterControl(TextBox);           

            base.Edit (source, rowNum, bounds, readOnly, instantText, cellIsVisible);

            Autodesk.Gis.ObjectModels.ApplicationDefinition.ApplicationDefinitionResultColumn column = editor.GetResultColumn(rowNum);

            if(column != null)
                handler.RegisterTextBoxControl(TextBox,
                                               new Command.SetPropertyCommand(column, "Name", LocalizedStrings.GetString("ApplicationDefinition.ResultColumnTitleChange")));           
        }

        private void TextBox_Leave(object sender, EventArgs e)
        {
            Command.CommandHandler.FindCommandHandler(editor).DeregisterControl(TextBox);
        }  
    }

    public class ApplicationDefinitionPropertyColumnStyle : DataGridColumnStyle
    {
        private ApplicationDefinitionResultColumnEditor editor;
        private System.Windows.Forms.ComboBox comboBox;
        private System.Collections.ArrayList properties;

        public ApplicationDefinitionPropertyColumnStyle(ApplicationDefinitionResultColumnEditor editor)
        {
            this.editor = editor;

            this.comboBox = new ComboBox();
            comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBox.Visible = false;
        }

        /// <summary>
        /// Setting the list clears the drop-down and refills it in list order, and null leaves it
        /// empty. Each element is cast to string by the foreach.
        /// </summary>
        public System.Collections.ArrayList Properties
        {
            get
            {
                return properties;
            }

            set
            {
                properties = value;

                comboBox.Items.Clear();

                if(value != null)
                    foreach(string property in value)
                    {
                        comboBox.Items.Add(property);
                    }
            }
        }

        protected override void Edit(CurrencyManager source, int rowNum, System.Drawing.Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
        {
            Autodesk.Gis.ObjectModels.ApplicationDefinition.ApplicationDefinitionResultColumn column = editor.GetResultColumn(rowNum);

            // The combo is added to the grid's controls on the first edit, because this style
            // reaches its grid only through DataGridTableStyle. The Contains check stops it from
            // being added again on later edits.
            if(!DataGridTableStyle.DataGrid.Controls.Contains(comboBox))
                DataGridTableStyle.DataGrid.Controls.Add(comboBox);

            // A row without a result column gets a null text.
            comboBox.Text = column != null ? column.Property : null;

            comboBox.Bounds = bounds;
            comboBox.Visible = true;

            comboBox.Focus();
        }

        protected override void Abort(int rowNum)
        {
            comboBox.Visible = false;
        }

        protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle bounds, CurrencyManager source, int rowNum)
        {
            Paint(g, bounds, source, rowNum, false);
        }

        protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
        {
            SolidBrush backBrush = new SolidBrush(SystemColors.Window);

            g.FillRectangle(backBrush, bounds);

            backBrush.Dispose();

            // The cell text comes from the bound data for the row, not from the combo. It is drawn
            // one pixel in from the cell's top-left corner over a window-colored fill.
            string text = (string) GetColumnValueAtRow(source, rowNum);
            
            backBrush = new SolidBrush(SystemColors.WindowText);

            g.DrawString(text, DataGridTableStyle.DataGrid.Font, backBrush, bounds.X + 1, bounds.Y + 1);

            backBrush.Dispose();      
        }

        public void UpdateModel(int rowNum)
        {
            Autodesk.Gis.ObjectModels.ApplicationDefinition.ApplicationDefinitionResultColumn column = editor.GetResultColumn(rowNum);

            // Equal text adds no command. For example, if Property is "Area" and the combo still
            // reads "Area", the handler receives nothing.
            if(column != null && comboBox.Text != column.Property)
            {
                Command.CommandHandler handler = Command.CommandHandler.FindCommandHandler(editor);
                handler.AddCommand(new Command.SetPropertyCommand(column, "Property", comboBox.Text, LocalizedStrings.GetString("ApplicationDefinition.ResultColumnPropertyChange")));
               
            }
        }

        protected override bool Commit(CurrencyManager source, int rowNum)
        {
            // A commit only writes to the model while the combo is showing. With no active edit it
            // just returns true, and Abort hides the combo without writing.
            if(comboBox.Visible)
            {
                comboBox.Visible = false;

                UpdateModel(rowNum);
            }
            
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing)
                this.comboBox.Dispose();

            base.Dispose (disposing);
        }        

        /// <summary>
        /// Row height is fixed at 20 pixels and the preferred size at 104 by 20, whatever the cell
        /// content.
        /// </summary>
        protected override int GetMinimumHeight()
        {
            return 20;
        }

        protected override int GetPreferredHeight(System.Drawing.Graphics g, object o)
        {
            return 20;
        }

        protected override System.Drawing.Size GetPreferredSize(System.Drawing.Graphics g, object o)
        {
            return new Size(104, 20);
        }
    }
}
