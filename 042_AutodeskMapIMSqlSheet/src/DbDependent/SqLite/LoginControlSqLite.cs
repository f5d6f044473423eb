/*
 * A WinForms login panel for SQLite sources. The chosen file name is remembered in all-users disk
 * settings under SqlSheet/SqLiteFileName. On connect, it builds a SQLite connection identifier;
 * for .dwg or .dwt drawings it first extracts the embedded database to a temp file and records the
 * drawing and extraction on the engine. Init must run before GetConnectionIdentifiers, because the
 * engine reference it stores is needed for drawings.
 */
using System.Windows.Forms;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.SqlSheet.Properties;

namespace Autodesk.Map.IM.SqlSheet.DbDependent.SqLite
{
    internal partial class LoginControlSqLite : UserControl, ILoginControl
    {
        /// <summary>
        /// Assigned in Init and used only when a drawing file is opened.
        /// </summary>
        private SqlEngine sqlEngine;
        private Disk _diskSettings = new Disk();

        public LoginControlSqLite()
        {
            InitializeComponent();
        }

        #region ILoginControl Members

        public void Init(string commandLine, string username, SqlEngine sqlEngine)
        {
            LoadLastEntries();
            this.sqlEngine = sqlEngine;
        }

        private void LoadLastEntries()
        {
            textFilename.Text = _diskSettings.ReadString("SqlSheet", "SqLiteFileName", Dependency.AllUsers, "");
        }

        private void SaveLastEntries()
        {
            _diskSettings.Write("SqlSheet", "SqLiteFileName", Dependency.AllUsers, textFilename.Text);
        }

        public void GetConnectionIdentifiers(ref ConnectionIdentifier connectionIdentifier,
            ref ConnectionIdentifier sysConnectionIdentifier)
        {
            // The name is saved before any checks, so even a path that fails to open is
            // remembered.
            SaveLastEntries();
            var ident = ConnectionIdentifier.Create<ConnectionIdentifier.SQLite>();

            // The extension test ignores case, so "SITE.DWG" counts as a drawing.
            if (textFilename.Text.EndsWith(".dwt",
                    System.StringComparison.InvariantCultureIgnoreCase) ||
                textFilename.Text.EndsWith(".dwg",
                    System.StringComparison.InvariantCultureIgnoreCase))
            {
                string errMsg;
                var embeddedFileInfo =
                    EmbeddedFileHelper.GetSqliteFileFromDrawing(textFilename.Text, out errMsg);

                if (embeddedFileInfo == null)
                {
                    // A null connection identifier signals failure to the caller;
                    // sysConnectionIdentifier is left unchanged on this path.
                    connectionIdentifier = null;
                    MessageBox.Show(errMsg, Resources.MsgTitleCantOpenFile, MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return;
                }
                else
                {
                    ident.FileName = embeddedFileInfo.SqliteFile;
                    // Keeps the drawing path on the engine together with the extracted file info.
                    sqlEngine.OpenFileInfo = new OpenFileInfo(textFilename.Text, embeddedFileInfo);
                }
            }
            else
            {
                ident.FileName = textFilename.Text;
            }

            connectionIdentifier = ident;
            sysConnectionIdentifier = null;
        }

        #endregion

        private void buttonSelectFile_Click(object sender, System.EventArgs e)
        {
            SelectFile();
        }
        
        private void textFilename_DoubleClick(object sender, System.EventArgs e)
        {
            SelectFile();
        }

        /// <summary>
        /// Re-shows the dialog while the chosen file is in use; Cancel leaves the text box
        /// unchanged.
        /// </summary>
        private void SelectFile()
        {
            var openFileDialog = new OpenFileDialog();

            // The first filter entry, *.idm, is the dialog's initial selection.
            openFileDialog.Filter = "(*.idm)|*.idm|(*.dwt)|*.dwt|(*.dwg)|*.dwg|(*.tb)|*.tb|(*.db)|*.db|(*.*)|*.*";
            openFileDialog.RestoreDirectory = true;

            while (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                if (EmbeddedFileHelper.IsFileInUse(openFileDialog.FileName))
                {
                    MessageBox.Show(string.Format(Resources.MsgTextCantOpenFileInUse, openFileDialog.FileName),
                        Resources.MsgTitleCantOpenFile, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    textFilename.Text = openFileDialog.FileName;
                    break;
                }
            }
        }
    }
}
