using WnF = System.Windows.Forms;
using Drw = System.Drawing;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    /// <summary>
    /// Grid column whose cell text box edits the Name of a result column through an undoable
    /// command.
    /// </summary>
    public class WebLayoutTitleColumnStyle : WnF.DataGridTextBoxColumn
    {
        private WebLayoutResultColumnEditor editor;

        public WebLayoutTitleColumnStyle(WebLayoutResultColumnEditor editor) : base()
        {
            this.editor = editor;
            TextBox.Leave += new System.EventHandler(TextBox_Leave);
        }

        protected override void Edit(WnF.CurrencyManager source, int rowNum, Drw.Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
        {
            // NOTE: cannot de-register in setup
            // because CommandHandler stops receiving events till
            // register.
            // This particular textbox is situational so we register
            // just before edit and de-register upon overwrite
            CommandHandler ch = CommandHandler.FindCommandHandler(editor);
            // The same TextBox serves every row. It is unbound from the previous row's command
            // before base.Edit moves to the new row.
            ch.DeregisterControl(TextBox);

            // go ahead and attempt to edit (changes rows)
            base.Edit(source, rowNum, bounds, readOnly, instantText, cellIsVisible);

            // Register textbox with new data item            
            WebLayoutResultColumn item = editor.GetResultColumn(rowNum);
            // A row with no result column leaves the text box unbound.
            if (item != null)
            {
                ch.RegisterTextBoxControl(
                    TextBox,
                    new SetPropertyCommand(item, "Name", 
                    LocalizedStrings.GetString("WebLayoutResultColumn.TitleChange")));
            }
        }

        /// <summary>
        /// Unbinding on Leave stops later typing from being recorded against the last edited row.
        /// </summary>
        private void TextBox_Leave(object sender, System.EventArgs e)
        {
            // Depregister the textbox (it will be disposed)           
            CommandHandler ch = CommandHandler.FindCommandHandler(editor);
            ch.DeregisterControl(TextBox);
        }        
    }
}
