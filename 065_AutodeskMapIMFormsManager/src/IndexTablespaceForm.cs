using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Manager
{
    // WinForms names that the enclosing Autodesk.Map.IM.Forms namespace would otherwise shadow
    using Button = System.Windows.Forms.Button;
    using Form = System.Windows.Forms.Form;
    using ListBox = System.Windows.Forms.ListBox;

    /// <summary>
    /// Lets the user choose the index tablespace of a schema: the Oracle handler fills listTablespace
    /// with the user's permanent tablespaces and reads the selected item after the form closes.
    /// </summary>
    public class IndexTablespaceForm : Form
    {
        internal ListBox listTablespace;
        private Button btnOk;

        public IndexTablespaceForm()
        {
            listTablespace = new ListBox { Dock = DockStyle.Fill, Name = "listTablespace" };
            btnOk = new Button { Dock = DockStyle.Bottom, Name = "btnOk", Text = "OK", DialogResult = DialogResult.OK };
            Controls.Add(listTablespace);
            Controls.Add(btnOk);
            AcceptButton = btnOk;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Index Tablespace";
        }
    }
}
