using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.ApplicationDefinition;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    /// <summary>
    /// Column style for the key of the parameter pairs (the application definition's counterpart
    /// of WebLayoutKeyColumnStyle): typing in a row without a pair adds one, and the key box is
    /// bound to the pair's Key through an undoable command.
    /// </summary>
    public class ApplicationDefinitionKeyColumnStyle : DataGridTextBoxColumn
    {
        private ApplicationDefinitionKeyValuePairEditor editor;

        public ApplicationDefinitionKeyColumnStyle(ApplicationDefinitionKeyValuePairEditor editor)
        {
            this.editor = editor;
            this.TextBox.Leave += new EventHandler(TextBox_Leave);
        }

        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
        {
            CommandHandler handler = CommandHandler.FindCommandHandler(editor);
            handler.DeregisterControl(this.TextBox);

            base.Edit(source, rowNum, bounds, readOnly, instantText, cellIsVisible);

            ApplicationDefinitionParameterPair pair = this.editor.GetPair(rowNum);
            if (pair == null)
            {
                handler.AddCommand(new ApplicationDefinitionCommands.AddItemCommand(this.editor.KeyValuePairs, new ApplicationDefinitionParameterPair(this.TextBox.Text, null), LocalizedStrings.GetString("ApplicationDefinition.AddNewParameter")));
                pair = this.editor.GetPair(rowNum);
            }

            if (pair != null)
            {
                handler.RegisterTextBoxControl(this.TextBox, new SetPropertyCommand(pair, "Key", LocalizedStrings.GetString("ApplicationDefinition.ParameterKeyChange")));
            }
        }

        private void TextBox_Leave(object sender, EventArgs e)
        {
            CommandHandler.FindCommandHandler(this.editor).DeregisterControl(this.TextBox);
        }
    }
}
