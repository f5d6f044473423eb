using System.Drawing;
using System.Windows.Forms;
using Document = Autodesk.Map.IM.Forms.Document;

namespace Autodesk.Map.IM.OracleDataImport
{
    /// <summary>
    /// The options of the table auto-link: whether domain tables (_TBD) are linked too, and
    /// whether the links load through the Topobase API.
    /// </summary>
    internal class AutoLinkOptionForm : Form
    {
        internal CheckBox checkLinkDomainTables;
        internal CheckBox checkTopobaseApi;

        public AutoLinkOptionForm(Document document)
        {
            Text = Properties.Resources.AutoLinkTables;
            ClientSize = new Size(380, 130);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Controls.Add(new Label { Text = Properties.Resources.LinkTableswithSameName, Location = new Point(10, 10), Size = new Size(360, 20) });
            checkLinkDomainTables = new CheckBox { Text = Properties.Resources.LinkDomainTablesToo, Location = new Point(10, 35), Size = new Size(360, 20) };
            checkTopobaseApi = new CheckBox { Text = Properties.Resources.InsertViaApi, Location = new Point(10, 60), Size = new Size(360, 20) };
            // The API load is preselected as the database setting asks for single links.
            checkTopobaseApi.Checked = document.Settings.ReadBoolean("TB2TB", "AutoLinkMigrationMethodUseTBAPI", Autodesk.Map.IM.Settings.Dependency.AllUsers, false);
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(205, 95), Size = new Size(80, 25) };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(290, 95), Size = new Size(80, 25) };
            Controls.AddRange(new Control[] { checkLinkDomainTables, checkTopobaseApi, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}
