using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// The form manager: writes dialog definitions of a document to an XML file
    /// (<see cref="DialogExport"/>) and reads them back (<see cref="DialogImport"/>), and runs the
    /// performance check of <see cref="DialogAnalyse"/>.
    /// </summary>
    public class DialogManager
    {
        private const string XmlFilter = "XML (*.xml)|*.xml";

        private readonly Document mDocument;

        public DialogManager(Document document)
        {
            mDocument = document;
        }

        public Document Document => mDocument;

        /// <summary>Writes every definition of the named dialog (all its layouts) to the file.</summary>
        public void ExportDialog(string fileName, string dialogName)
        {
            Export(fileName, mDocument.Connection.DialogList[dialogName].Select(d => d.ID).ToList());
        }

        /// <summary>Asks for the dialogs and the file, then writes them.</summary>
        public void ExportDialog()
        {
            List<long> dialogIds = SelectDialogs();
            if (dialogIds.Count == 0)
                return;
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = XmlFilter })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                    Export(dialog.FileName, dialogIds);
            }
        }

        /// <summary>Reads the file back, replacing definitions of the same name and layout.</summary>
        public void ImportDialog(string fileName)
        {
            Import(fileName, true, true);
        }

        /// <summary>Asks for the file and adds its dialogs; those the document already has are left alone.</summary>
        public void ImportDialog()
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = XmlFilter })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                    Import(dialog.FileName, false, false);
            }
        }

        public void AnalyseDialog()
        {
            new DialogAnalyse(mDocument).Analyse();
        }

        private void Export(string fileName, List<long> dialogIds)
        {
            DataSet dataSet = null;
            new DialogExport(mDocument).ExportDialog(dialogIds, ref dataSet);
            dataSet.WriteXml(fileName, XmlWriteMode.WriteSchema);
        }

        private void Import(string fileName, bool overwriteGlobal, bool overwriteCustomer)
        {
            DataSet dataSet = new DataSet();
            dataSet.ReadXml(fileName, XmlReadMode.ReadSchema);
            new DialogImport(mDocument.Connection).ImportDialog(mDocument, dataSet, null, overwriteGlobal, overwriteCustomer);
        }

        private List<long> SelectDialogs()
        {
            List<long> result = new List<long>();
            using (System.Windows.Forms.Form form = new System.Windows.Forms.Form { Text = My.Resources.Resources.SpecialMenuExports, StartPosition = FormStartPosition.CenterParent })
            {
                System.Windows.Forms.CheckedListBox list = new System.Windows.Forms.CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
                foreach (Data.Doc.Forms.Dialog definition in mDocument.Connection.DialogList)
                    list.Items.Add(new KeyValuePair<long, string>(definition.ID, definition.DialogName + " (" + definition.Caption + ")"));
                list.DisplayMember = "Value";
                System.Windows.Forms.Button ok = new System.Windows.Forms.Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                form.Controls.Add(list);
                form.Controls.Add(ok);
                form.AcceptButton = ok;
                if (form.ShowDialog() == DialogResult.OK)
                    result.AddRange(list.CheckedItems.Cast<KeyValuePair<long, string>>().Select(item => item.Key));
            }
            return result;
        }
    }
}
