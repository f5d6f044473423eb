/*
 * Shows and edits the SQL text of one configuration, kept in a table that the caller names. Init
 * must run first: it records the table, connection and configuration id that Save uses, and it
 * reads that configuration's rows. OK runs Save before the dialog closes, while Cancel leaves the
 * table as it was.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.ImageResources.Desktop;

namespace Autodesk.Map.IM.OracleDataImport
{
    /// <summary>
    /// Edits the SQL that a configuration runs before (TB_MIG_PRE_SQL) or after
    /// (TB_MIG_POST_SQL) the migration. OK stores the text anew, in rows of at most 4000
    /// characters, in the order the migration reads them back.
    /// </summary>
    internal class PrePostSqlForm : Form
    {
        private readonly Autodesk.Map.IM.Forms.Application _Application;
        private string _TableName;
        private Connection _Connection;
        /// <summary>
        /// Set by Init, together with the table name and connection. Save depends on all three, so
        /// it must not run before Init.
        /// </summary>
        private long _ConfigId;

        internal Label labelInfo;
        internal TextBox textBoxSql;

        public PrePostSqlForm(Autodesk.Map.IM.Forms.Application application)
        {
            _Application = application;
            Text = "Pre SQL";
            ClientSize = new Size(600, 400);
            labelInfo = new Label { Dock = DockStyle.Top, Height = 30, Text = "SQL statements run before the migration." };
            // With word wrap off and both scroll bars, long SQL lines stay on one line in a
            // fixed-width font.
            textBoxSql = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Both, WordWrap = false, Font = new Font(FontFamily.GenericMonospace, 9f) };
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 36 };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(340, 6), Size = new Size(80, 25) };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(425, 6), Size = new Size(80, 25) };
            Button help = new Button { Text = "Help", Location = new Point(510, 6), Size = new Size(80, 25) };
            // This Click handler runs when OK is pressed, and the form closes afterwards because
            // of the button's DialogResult.
            ok.Click += (sender, e) => Save();
            help.Click += (sender, e) => _Application.ShowHelp(Properties.Resources.help_PrePostSqlForm);
            buttons.Controls.AddRange(new Control[] { ok, cancel, help });
            // The fill-docked text box is added first, so the buttons dock to the bottom and the
            // label to the top before the text box takes the rest.
            Controls.Add(textBoxSql);
            Controls.Add(labelInfo);
            Controls.Add(buttons);
            // With no default button, Enter always starts a new line in the multiline SQL box
            // instead of pressing OK.
            AcceptButton = null;
            CancelButton = cancel;
            Load += (sender, e) => Icon = Icons.GetWindowIcon(Properties.Resources.TopobaseAdminIconName);
        }

        /// <summary>
        /// Shows the configuration's SQL text stored in the table.
        /// </summary>
        public void Init(string tableName, Connection connection, long configId)
        {
            _TableName = tableName;
            _Connection = connection;
            _ConfigId = configId;
            StringBuilder text = new StringBuilder();
            RecordReader reader = new RecordReader(connection);
            // The rows are read in SEQ order and appended with no separator, so a split that falls
            // mid-word joins back exactly. The rows "sel" and "ect 1" give "select 1", and no rows
            // give an empty text.
            reader.Open("select SQL_TEXT from " + tableName + " where CONFIG_ID=" + configId + " order by SEQ");
            while (reader.Read())
                text.Append(reader.StrValue("SQL_TEXT"));
            reader.Close();
            textBoxSql.Text = text.ToString();
        }

        /// <summary>
        /// Replaces the configuration's stored SQL text with the edited one.
        /// </summary>
        internal void Save()
        {
            // All of the configuration's old rows are removed first, so that none of them is read
            // back together with the newly written ones.
            new ConnectionTools(_Connection).Execute("delete from " + _TableName + " where CONFIG_ID=" + _ConfigId);
            Utils.SaveSqlText(_Connection, _TableName, _ConfigId, textBoxSql.Text);
        }
    }
}
