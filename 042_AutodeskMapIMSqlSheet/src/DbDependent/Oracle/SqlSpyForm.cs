/*
 * Shows in a window the SQL statements held in Oracle's shared SQL area, read through a sys
 * connection this form opens for itself, and adds new ones once a second. Start flushes the shared
 * pool and takes a first snapshot. Each timer tick then reruns the v$sqlarea query and adds to the
 * top only statements whose key has not been seen before, so the newest rows stay first.
 * _CurrentSqls mirrors the list rows in the same order, and _OldSqls keeps the keys of cleared
 * rows so they do not come back. Selecting a row fetches the full text and captured bind values by
 * hash; Analyse sends that text to the engine as EXPLAIN PLAN, and Save writes the rows to a text
 * file.
 */
using System;
using System.Data;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Label = System.Windows.Forms.Label;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.ImageResources.Desktop;

namespace Autodesk.Map.IM.SqlSheet.DbDependent.Oracle
{
    internal class SqlSpyForm : Form
    {
        /// <summary>
        /// Keys of the rows shown in listViewSqls, newest first; index i matches list item i, which
        /// the 30000-row cap in RefreshSpy relies on when it removes both at the same index.
        /// </summary>
        private ArrayList _CurrentSqls = new ArrayList();
        /// <summary>
        /// Keys of rows removed by Clear; RefreshSpy checks them too, so a cleared statement is not
        /// added again.
        /// </summary>
        private ArrayList _OldSqls = new ArrayList();

        private SqlEngine _Engine;
        private Connection _SysConnection;
        private ConnectionTools _SysConnectionTools;

        /// <summary>
        /// True only for the first RefreshSpy after StartSpy, when every returned row is added
        /// without the duplicate check.
        /// </summary>
        private bool _FirstTime;
        /// <summary>
        /// Counts rows added so far; columns are auto-sized only for the first 10 rows, not on
        /// every insert.
        /// </summary>
        private int _RefreshCount;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem saveToolStripMenuItem;
        private Panel panel1;
        private Button buttonStart;
        private Splitter panel2;
        private Timer timer1;
        private Label labelStatus;
        private ListView listViewSqls;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem MenuItemFileClose;
        private Button buttonAnalyse;
        private Button buttonClear;
        private Button buttonStop;
        private TextBox textBoxSingleSql;

        public SqlSpyForm(SqlEngine engine)
        {
            _Engine = engine;
            // A separate connection built from the engine's sys identifier, so the spy's queries
            // run on a connection of their own; it is closed in SqlSpyForm_FormClosing.
            _SysConnection = new Connection(engine.SysConnection.Identifier, false);
            _SysConnection.Open();
            _SysConnectionTools = new ConnectionTools(_SysConnection);

            InitializeComponent();

            Icon = Icons.GetWindowIcon(IconNames.ShapeAxis);

            // Column order must match the sub-items added in AddToList; the hash ends up at
            // sub-item index 5, which listViewSqls_SelectedIndexChanged reads.
            AddHead(Properties.Resources.SqlSpyForm_FirstLoad);
            AddHead(Properties.Resources.SqlSpyForm_Schema);
            AddHead(Properties.Resources.SqlSpyForm_Module);
            AddHead(Properties.Resources.SqlSpyForm_Sql);
            AddHead(Properties.Resources.SqlSpyForm_Executions);
            AddHead(Properties.Resources.SqlSpyForm_Hash);

            FormLocatorDisk formLocator = new FormLocatorDisk(this, true);
        }

        void AddHead(String text)
        {
            System.Windows.Forms.ColumnHeader headSchema = new System.Windows.Forms.ColumnHeader();
            headSchema.Text = text;
            listViewSqls.Columns.Add(headSchema);
        }

        private void SqlSpyForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The timer is stopped before the connection is closed, so no tick queries a closed
            // connection.
            timer1.Enabled = false;
            _SysConnection.Close();
        }

        private void buttonStart_Click(object sender, EventArgs e)
        {
            buttonStart.Enabled = false;
            buttonStop.Enabled = true;

            StartSpy();
        }

        private void buttonStop_Click(object sender, EventArgs e)
        {
            buttonStart.Enabled = true;
            buttonStop.Enabled = false;

            timer1.Enabled = false;
            // One last refresh picks up statements that ran since the previous tick.
            RefreshSpy();
        }

        private void buttonClear_Click(object sender, EventArgs e)
        {
            listViewSqls.Items.Clear();
            // Moving the keys to _OldSqls instead of dropping them keeps later refreshes from
            // re-adding the rows that were just cleared.
            _OldSqls.AddRange(_CurrentSqls);
            _CurrentSqls.Clear();
        }

        void StartSpy()
        {
            // Flushing the shared pool clears statements cached before the spy started, so the
            // first snapshot holds mostly what runs from now on.
            _SysConnectionTools.Execute("alter system flush shared_pool");

            _CurrentSqls.Clear();
            _OldSqls.Clear();
            _FirstTime = true;
            listViewSqls.Items.Clear();

            RefreshSpy();

            timer1.Interval = 1000;
            timer1.Enabled = true;
        }

        /// <summary>
        /// Rows come ordered by first load time, oldest first; each new row is inserted at index 0,
        /// so the newest ends up at the top of the list.
        /// </summary>
        void RefreshSpy()
        {
            String selectStatement =
              "select u.USERNAME as PARSING_SCHEMA_NAME, s.MODULE,EXECUTIONS, s.SQL_TEXT, s.HASH_VALUE, s.FIRST_LOAD_TIME " +
              "from v$sqlarea s,DBA_USERS u " +
              "where u.user_id=s.PARSING_SCHEMA_ID and s.MODULE is not null " +
              "and u.USERNAME not in ('SYSMAN','SYS','DBSNMP') order by s.FIRST_LOAD_TIME";

            RecordReader reader = new RecordReader(_SysConnection);
            reader.Open(selectStatement);
            while (reader.Read())
            {
                String sqlText = reader.StrValue("SQL_TEXT");
                // Chr(0) decodes byte 0 to the NUL character, so embedded NULs in the text become
                // spaces.
                sqlText = sqlText.Replace(Chr(0), " ");
                sqlText = sqlText.Trim();

                // remove spy itself
                if (sqlText.Equals(selectStatement))
                {
                    sqlText = "";
                }
                // This is the full-text query built in listViewSqls_SelectedIndexChanged; skipping
                // it keeps the spy's own lookups out of the list.
                if (sqlText.StartsWith("select sql_text from v$sqltext where hash_value='", StringComparison.Ordinal))
                {
                    sqlText = "";
                }
                // Skips the bind-capture lookup from listViewSqls_SelectedIndexChanged, and any
                // other statement that names that view.
                if (sqlText.Contains("v$sql_bind_capture"))
                {
                    sqlText = "";
                }

                if (sqlText != "")
                {
                    // Only the first 300 characters go into the key; the list row still shows the
                    // full SQL_TEXT column.
                    if (sqlText.Length > 300)
                    {
                        sqlText = sqlText.Substring(0, 300);
                    }

                    // The key joins first load time, execution count, truncated text and hash.
                    // Because the count is part of it, a statement whose executions go from 3 to 4
                    // yields a new key and is added as a new row.
                    sqlText = reader.StrValue("FIRST_LOAD_TIME") + " - " + reader.StrValue("EXECUTIONS") + " - " + sqlText + (new String(' ', 200)) + "@@~~" + reader.StrValue("HASH_VALUE");

                    if (_FirstTime)
                    {
                        _CurrentSqls.Insert(0, sqlText);
                        AddToList(reader);
                    }
                    else
                    {
                        bool exits = false;
                        if (_CurrentSqls.Contains(sqlText))
                        {
                            exits = true;
                        }
                        if (_OldSqls.Contains(sqlText))
                        {
                            exits = true;
                        }

                        if (!exits)
                        {
                            _CurrentSqls.Insert(0, sqlText);
                            AddToList(reader);

                            // Caps the list at 30000 rows by removing the last, oldest entry from
                            // both the key list and the ListView.
                            if (_CurrentSqls.Count > 30000)
                            {
                                int index = _CurrentSqls.Count - 1;
                                _CurrentSqls.RemoveAt(index);
                                listViewSqls.Items.RemoveAt(index);
                            }
                        }
                    }
                }
            }
            reader.Close();

            _FirstTime = false;
        }

        void AddToList(RecordReader reader)
        {
            // Sub-items follow the column order set up in the constructor.
            ListViewItem item = listViewSqls.Items.Insert(0, reader.StrValue("FIRST_LOAD_TIME"));
            item.SubItems.Add(reader.StrValue("PARSING_SCHEMA_NAME"));
            item.SubItems.Add(reader.StrValue("MODULE"));
            item.SubItems.Add(reader.StrValue("SQL_TEXT"));
            item.SubItems.Add(reader.StrValue("EXECUTIONS"));

            item.SubItems.Add(reader.StrValue("HASH_VALUE"));

            if (_RefreshCount < 10)
            {
                _RefreshCount += 1;

                listViewSqls.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
            }
        }

        /// <summary>
        /// implements the VB-Function chr()
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        private String Chr(int i)
        {
            // Byte values outside 0 to 255 throw before any decoding.
            if (i < 0 || i > 255)
            {
                throw new ArgumentOutOfRangeException("i", i, "Must be between 1 and 255.");
            }
            byte[] bytes = new byte[] { (byte)i };
            // Code page 1252 is only available after this provider is registered; it is registered
            // again on every call.
            System.Text.Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            return Encoding.GetEncoding(1252).GetString(bytes);
        }

        /// <summary>
        /// implements the VB-Function asc()
        /// </summary>
        /// <param name="strChar"></param>
        /// <returns></returns>
        private int Asc(String strChar)
        {

            // Only a one-character string is accepted; anything else throws.
            if (strChar.Length == 0 || strChar.Length > 1)
            {
                throw new ArgumentOutOfRangeException("strChar", strChar, "Must be a single character.");
            }

            char[] charArray = new char[] { Convert.ToChar(strChar) };
            System.Text.Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            Byte[] bytes = Encoding.GetEncoding(1252).GetBytes(charArray);
            return bytes[0];
        }

        /// <summary>
        /// Splits value1 at the first ordinal match of splitCharacter: value1 keeps the part before
        /// it and value2 the part after. For "select 1\r\nParameters:\r\nA = '1'" split at
        /// "\r\nParameters:", value1 becomes "select 1". With no match, value1 is unchanged and
        /// value2 is empty.
        /// </summary>
        private void StrSplit(ref String value1, ref String value2, String splitCharacter)
        {
            value2 = "";

            int i = value1.IndexOf(splitCharacter, StringComparison.Ordinal);
            if (i != -1)
            {
                value2 = value1.Substring(i + splitCharacter.Length);
                value1 = value1.Substring(0, i);
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // The interval is set to 1000 in StartSpy, so each tick refreshes and stamps the time
            // of the last refresh.
            if (timer1.Interval > 0)
            {
                RefreshSpy();

                labelStatus.Text = string.Format(Properties.Resources.SqlSpyFormTimer1TickLastRefresh, DateTime.Now);
            }
        }

        private void listViewSqls_SelectedIndexChanged(object sender, EventArgs e)
        {
            textBoxSingleSql.Text = "";

            if (listViewSqls.SelectedItems.Count > 0)
            {
                // Sub-item 5 is the hash column; quotes are doubled because the value is placed
                // inside quoted literals in both queries below.
                String hashCode = listViewSqls.SelectedItems[0].SubItems[5].Text;
                hashCode = hashCode.Replace("'", "''");
                String sqlText = "";
                String selectStatement = "select sql_text from v$sqltext where hash_value='" + hashCode + "' order by piece";

                RecordReader reader = new RecordReader(_SysConnection);
                reader.Open(selectStatement);
                // v$sqltext holds the text in pieces; ordering by piece and appending rebuilds the
                // full statement.
                while (reader.Read())
                {
                    sqlText += reader.StrValue(0);
                }
                reader.Close();
                if (sqlText.Length > 0)
                {
                    // Drops the final character of the joined text.
                    sqlText = sqlText.Substring(0, sqlText.Length - 1);
                }

                try
                {
                    // Bind values come from v$sql_bind_capture for the same hash; if this part
                    // fails, the empty catch below still leaves the statement text to be shown.
                    selectStatement = @"select name, DATATYPE_STRING, VALUE_STRING, address " +
                        " from v$sql_bind_capture " +
                        " where address in (select address from v$sqltext where hash_value='" + hashCode + "') " +
                         "and hash_value = '" + hashCode + "'";

                    reader = new RecordReader(_SysConnection);
                    reader.Open(selectStatement);
                    bool first = true;
                    while (reader.Read())
                    {
                        if (first)
                        {
                            // The "Parameters:" header is added once, before the first bind value;
                            // buttonAnalyse_Click splits on this marker.
                            sqlText += "\r\nParameters:";
                            first = false;
                        }

                        sqlText += "\r\n" + reader.StrValue(0) + " = ";

                        try
                        {
                            // Values whose data type contains CHAR are shown in quotes; if reading
                            // a value throws, 'ERROR#' is shown in its place.
                            if (reader.StrValue(1).Contains("CHAR"))
                            {
                                sqlText += "'" + reader.StrValue(2) + "'";
                            }
                            else
                            {
                                sqlText += "'" + reader.StrValue(2);
                            }
                        }
                        catch
                        {
                            sqlText += "'ERROR#'";
                        }
                    }
                    reader.Close();
                }
                catch
                {
                }

                textBoxSingleSql.Text = sqlText;
            }
        }

        private void MenuItemFileClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog fileSaveDialog = new SaveFileDialog();
            fileSaveDialog.FileName = "sqlspy.txt";
            // The filter shows all files, whatever the extension.
            fileSaveDialog.Filter = "txt (*.txt)|*.*";
            fileSaveDialog.DefaultExt = "txt";
            if (fileSaveDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // Each row is written as its sub-item texts, each followed by a space, one row
                    // per line, in the system default encoding; any failure is reported in a
                    // message box.
                    System.IO.StreamWriter fileOutPut = new System.IO.StreamWriter(fileSaveDialog.FileName, false, System.Text.Encoding.Default);

                    foreach (ListViewItem item in listViewSqls.Items)
                    {
                        foreach (ListViewItem.ListViewSubItem subItem in item.SubItems)
                        {
                            fileOutPut.Write(subItem.Text + " ");
                        }
                        fileOutPut.WriteLine();
                    }
                    fileOutPut.Close();
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message, Properties.Resources.DialogTitleError);
                }
            }
        }

        private void buttonAnalyse_Click(object sender, EventArgs e)
        {
            // Sends the statement part of the text box content, prefixed with EXPLAIN PLAN FOR, to the engine's input.
            String sql = textBoxSingleSql.Text;
            String parameters = "";
            // The text box may hold the statement followed by the "\r\nParameters:" block from
            // listViewSqls_SelectedIndexChanged; only the part before that marker is kept.
            StrSplit(ref sql, ref parameters, "\r\nParameters:");
            _Engine.SendToInput("EXPLAIN PLAN FOR " + sql);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SqlSpyForm));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItemFileClose = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonStop = new System.Windows.Forms.Button();
            this.buttonAnalyse = new System.Windows.Forms.Button();
            this.buttonClear = new System.Windows.Forms.Button();
            this.labelStatus = new System.Windows.Forms.Label();
            this.buttonStart = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Splitter();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.listViewSqls = new System.Windows.Forms.ListView();
            this.textBoxSingleSql = new System.Windows.Forms.TextBox();
            this.menuStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem});
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Name = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripMenuItem,
            this.toolStripMenuItem1,
            this.MenuItemFileClose});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            resources.ApplyResources(this.saveToolStripMenuItem, "saveToolStripMenuItem");
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // MenuItemFileClose
            // 
            this.MenuItemFileClose.Name = "MenuItemFileClose";
            resources.ApplyResources(this.MenuItemFileClose, "MenuItemFileClose");
            this.MenuItemFileClose.Click += new System.EventHandler(this.MenuItemFileClose_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.buttonStop);
            this.panel1.Controls.Add(this.buttonAnalyse);
            this.panel1.Controls.Add(this.buttonClear);
            this.panel1.Controls.Add(this.labelStatus);
            this.panel1.Controls.Add(this.buttonStart);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // buttonStop
            // 
            resources.ApplyResources(this.buttonStop, "buttonStop");
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.UseVisualStyleBackColor = true;
            this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
            // 
            // buttonAnalyse
            // 
            resources.ApplyResources(this.buttonAnalyse, "buttonAnalyse");
            this.buttonAnalyse.Name = "buttonAnalyse";
            this.buttonAnalyse.UseVisualStyleBackColor = true;
            this.buttonAnalyse.Click += new System.EventHandler(this.buttonAnalyse_Click);
            // 
            // buttonClear
            // 
            resources.ApplyResources(this.buttonClear, "buttonClear");
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.UseVisualStyleBackColor = true;
            this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
            // 
            // labelStatus
            // 
            resources.ApplyResources(this.labelStatus, "labelStatus");
            this.labelStatus.Name = "labelStatus";
            // 
            // buttonStart
            // 
            resources.ApplyResources(this.buttonStart, "buttonStart");
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.UseVisualStyleBackColor = true;
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            this.panel2.TabStop = false;
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // listViewSqls
            // 
            resources.ApplyResources(this.listViewSqls, "listViewSqls");
            this.listViewSqls.FullRowSelect = true;
            this.listViewSqls.GridLines = true;
            this.listViewSqls.Name = "listViewSqls";
            this.listViewSqls.UseCompatibleStateImageBehavior = false;
            this.listViewSqls.View = System.Windows.Forms.View.Details;
            this.listViewSqls.SelectedIndexChanged += new System.EventHandler(this.listViewSqls_SelectedIndexChanged);
            // 
            // textBoxSingleSql
            // 
            resources.ApplyResources(this.textBoxSingleSql, "textBoxSingleSql");
            this.textBoxSingleSql.Name = "textBoxSingleSql";
            // 
            // SqlSpyForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.listViewSqls);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.textBoxSingleSql);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "SqlSpyForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SqlSpyForm_FormClosing);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }

}
