/*
 * Three modal Oracle dialogs, each built row by row through DialogLayout.Begin, Row and End. The
 * create-user form checks the entered name when the button returned by End is clicked. The
 * dump-import form reuses it, adds its own rows through the AddRows hook and lifts the ban on
 * existing users. The tablespace form fills its data file path from the name as it is typed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Autodesk.Map.IM.SqlSheet.DbDependent.Oracle
{
    /// <summary>
    /// Asks for a new database user: name, password and tablespaces. The name may not be one of
    /// Users (compared upper-case).
    /// </summary>
    internal class CreateUserForm : Form
    {
        internal TextBox textBoxService;
        internal TextBox textBoxUsername;
        internal TextBox textBoxPassword;
        internal ComboBox listDefaultTablespace;
        internal ComboBox listIndexTablespace;
        internal ComboBox listTemporaryTablespace;
        internal CheckBox checkBoxSetQuotas;

        /// <summary>
        /// The caller fills this list; names should be upper-case, because the typed name is
        /// upper-cased before Contains compares it.
        /// </summary>
        public List<string> Users { get; } = new List<string>();

        public CreateUserForm() : this("Create user")
        {
        }

        /// <summary>
        /// The title parameter lets a derived dialog reuse the same layout under its own caption.
        /// </summary>
        protected CreateUserForm(string title)
        {
            var table = DialogLayout.Begin(this, title);
            textBoxService = DialogLayout.Row(table, "Service:", new TextBox { ReadOnly = true });
            // Rows added here appear between the service row and the user name row. The call runs
            // inside the base constructor, before any derived constructor body.
            AddRows(table);
            textBoxUsername = DialogLayout.Row(table, "User name:", new TextBox());
            textBoxPassword = DialogLayout.Row(table, "Password:", new TextBox { UseSystemPasswordChar = true });
            listDefaultTablespace = DialogLayout.Row(table, "Default tablespace:", new ComboBox());
            listIndexTablespace = DialogLayout.Row(table, "Index tablespace:", new ComboBox());
            listTemporaryTablespace = DialogLayout.Row(table, "Temporary tablespace:", new ComboBox());
            checkBoxSetQuotas = DialogLayout.Row(table, "", new CheckBox { Text = "Set quotas", Checked = true });
            DialogLayout.End(this, table).Click += OkClick;
        }

        protected virtual void AddRows(TableLayoutPanel table)
        {
        }

        /// <summary>
        /// When false, a name already in Users is rejected.
        /// </summary>
        protected virtual bool AcceptsExistingUser => false;

        private void OkClick(object sender, EventArgs e)
        {
            // Trimming and upper-casing means " gis " and "GIS" count as the same user.
            string name = textBoxUsername.Text.Trim().ToUpperInvariant();
            if (name.Length == 0 || (!AcceptsExistingUser && Users.Contains(name)))
            {
                // Resetting DialogResult to None keeps a modal form open, so the user can correct
                // the name.
                DialogResult = DialogResult.None;
                textBoxUsername.Focus();
            }
        }
    }

    /// <summary>
    /// Asks for a dump file and the user to import it into; an existing user is confirmed by the
    /// caller.
    /// </summary>
    internal class DumpImportForm : CreateUserForm
    {
        internal TextBox textBoxDumpFilename;
        internal TextBox textBoxFormUser;

        public DumpImportForm() : base("Import dump")
        {
        }

        /// <summary>
        /// Runs from the base constructor, so these two fields are assigned before DumpImportForm's
        /// own constructor body runs.
        /// </summary>
        protected override void AddRows(TableLayoutPanel table)
        {
            textBoxDumpFilename = DialogLayout.Row(table, "Dump file:", new TextBox());
            textBoxFormUser = DialogLayout.Row(table, "From user:", new TextBox());
        }

        /// <summary>
        /// Only an empty name is rejected here, so an existing user can be named as the import
        /// target.
        /// </summary>
        protected override bool AcceptsExistingUser => true;
    }

    /// <summary>
    /// Asks for a new tablespace: name, data file and size in megabytes. The data file follows
    /// the name in DefaultDataFolder until it is edited.
    /// </summary>
    internal class CreateTablespaceForm : Form
    {
        internal TextBox textBoxTablespaceName;
        internal TextBox textBoxDatafileName;
        internal TextBox textBoxSize;
        internal CheckBox checkTemporary;

        /// <summary>
        /// While this stays empty, typing a name leaves the data file box untouched.
        /// </summary>
        public string DefaultDataFolder { get; set; } = string.Empty;

        public CreateTablespaceForm()
        {
            var table = DialogLayout.Begin(this, "Create tablespace");
            textBoxTablespaceName = DialogLayout.Row(table, "Tablespace name:", new TextBox());
            textBoxDatafileName = DialogLayout.Row(table, "Data file:", new TextBox());
            textBoxSize = DialogLayout.Row(table, "Size (MB):", new TextBox { Text = "100" });
            checkTemporary = DialogLayout.Row(table, "", new CheckBox { Text = "Temporary" });
            DialogLayout.End(this, table);
            // Every change to the name rewrites the data file box. For example, folder D and name
            // " GIS " give Path.Combine(D, "GIS.DBF").
            textBoxTablespaceName.TextChanged += (s, e) =>
            {
                if (DefaultDataFolder.Length > 0)
                {
                    textBoxDatafileName.Text = Path.Combine(DefaultDataFolder, textBoxTablespaceName.Text.Trim() + ".DBF");
                }
            };
        }
    }
}
