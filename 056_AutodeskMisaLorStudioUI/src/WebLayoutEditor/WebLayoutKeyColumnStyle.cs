/*
 * A text column that edits a web layout parameter pair's Key, so that typing becomes an undoable
 * change through the editor's CommandHandler. On each edit, the grid TextBox is first detached
 * from any earlier binding. If the row has no pair yet, one is added with an AddItemCommand, and
 * the TextBox is then bound to a SetPropertyCommand on the pair's Key. Leaving the TextBox
 * detaches it again.
 */
using Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml;
using System;
using System.Windows.Forms;
using System.Drawing;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    /// <summary>
    /// Custom column style for the parameter pair key/edit controls
    /// </summary>
    public class WebLayoutKeyColumnStyle : DataGridTextBoxColumn
    {
        private WebLayoutKeyValuePairEditor editor;

        public WebLayoutKeyColumnStyle(WebLayoutKeyValuePairEditor editor)
        {
            this.editor = editor;

            // The Leave handler is paired with the deregistration in Edit so that the shared
            // TextBox is never bound to two pairs at once.
            this.TextBox.Leave += new EventHandler(TextBox_Leave);
        }

        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
        {
            CommandHandler handler = CommandHandler.FindCommandHandler(editor);
            // Detaches the TextBox from the pair of a previously edited row before it is reused.
            handler.DeregisterControl(this.TextBox);

            base.Edit(source, rowNum, bounds, readOnly, instantText, cellIsVisible);

            WebLayoutParameterPair pair = this.editor.GetPair(rowNum);
            if (pair == null)
            {
                // Editing past the last pair adds a new pair, keyed by the current TextBox text
                // with a null value, through an undoable command. The pair is then fetched again
                // for the same row.
                handler.AddCommand(new ModelObjectCollection.AddItemCommand(this.editor.KeyValuePairs, new WebLayoutParameterPair(this.TextBox.Text, null), LocalizedStrings.GetString("WebLayoutParameterPair.AddNewItem")));
                pair = this.editor.GetPair(rowNum);
            }

            if (pair != null)
            {
                // Built with the three-argument constructor, so the current Key is captured as
                // both old and new value.
                handler.RegisterTextBoxControl(this.TextBox, new SetPropertyCommand(pair, "Key", LocalizedStrings.GetString("WebLayoutParameterPair.KeyChange")));
            }
        }

        private void TextBox_Leave(object sender, EventArgs e)
        {
            CommandHandler.FindCommandHandler(this.editor).DeregisterControl(this.TextBox);
        }
    }
}
