/*
 * Windows form that writes the dialog's table, limited to the dialog filter and to the checked
 * columns, as an Oracle SQL, Oracle SQL loader or PostgreSQL file. The constructor builds the
 * controls, then Init fills the flavour and column lists and wires a progress task. The task's
 * Execute handler performs the export: SqlExport reports progress through UpdateStatus, and a
 * cancel request flows back through Canceled. On the desktop the file goes to the chosen directory
 * and small files open in Notepad; otherwise it is written under a random temporary name and
 * offered as a download.
 */
using System;
using System.Text;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using System.IO;
using Microsoft.VisualBasic;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;

namespace Autodesk.Map.IM.Excel
{
    using Exception = System.Exception;
    public class SqlExportForm : DialogForm
    {
        /// <summary>
        /// The exporter whose ExportedLines and Cancel the progress handlers read. Execute replaces
        /// it with a new instance on each run, so both handlers act on the current run's exporter.
        /// </summary>
        private SqlExport mSqlExport;
        private Autodesk.Map.IM.Forms.Interaction.ProgressBarTask mProgress;

        private Autodesk.Map.IM.Forms.Button ButtonOK;
        private Autodesk.Map.IM.Forms.Button ButtonCancel;
        internal Autodesk.Map.IM.Forms.ComboBox ListSqlFlavor;
        internal Autodesk.Map.IM.Forms.Label LabelSqlFlavor;
        internal Autodesk.Map.IM.Forms.DirectoryTextBox TextDirectory;
        internal Autodesk.Map.IM.Forms.Label LabelOutputDirectory;
        internal Autodesk.Map.IM.Forms.CheckedListBox ListColumns;
        internal Autodesk.Map.IM.Forms.Label LabelColumns;
        private Autodesk.Map.IM.Forms.Button ButtonCheckAll;
        private Autodesk.Map.IM.Forms.Button ButtonHelp;
        private Autodesk.Map.IM.Forms.Button ButtonUnCheckAll;

        public SqlExportForm(Dialog dialog) : base(dialog)
        {
            // Dieser Aufruf ist für den Windows Form-Designer erforderlich.
            InitializeComponent();

            ReLayoutUnderHiPPI();
            this.Init();
        }

        /// <summary>
        /// The output directory defaults to the system temp path, and the directory controls are
        /// shown only on the desktop. The flavour keys added here are the ones mProgress_Execute
        /// switches on. Every attribute of the dialog's table is listed as checked, so by default
        /// no column is suppressed.
        /// </summary>
        public void Init()
        {
            mSqlExport = new SqlExport();
            mSqlExport.UpdateStatus += mSqlExport_UpdateStatus;
            mProgress = new Autodesk.Map.IM.Forms.Interaction.ProgressBarTask();
            mProgress.Execute += mProgress_Execute;
            mProgress.Canceled += mProgress_Canceled;

            ButtonCheckAll.ToolTipText = Autodesk.Map.IM.Excel.Properties.Resources.SqlExportFormCheckallText;
            ButtonUnCheckAll.ToolTipText = Autodesk.Map.IM.Excel.Properties.Resources.SqlExportFormUncheckallText;

            ListSqlFlavor.AllowSelectionChangedEvent = false;

            // Schreibberechtigungen
            TextDirectory.DirectoryName = Path.GetTempPath();

            // Direktes speichern nur in der Desktop möglich, nicht client/Server
            TextDirectory.Visible = IsDesktop;
            LabelOutputDirectory.Visible = IsDesktop;

            ListSqlFlavor.Items.Add("OracleSql", Autodesk.Map.IM.Excel.Properties.Resources.sOracleSql);
            ListSqlFlavor.Items.Add("OracleSqlLoader", Autodesk.Map.IM.Excel.Properties.Resources.sOracleSqlLoader);
            ListSqlFlavor.Items.Add("PostGreSql", Autodesk.Map.IM.Excel.Properties.Resources.sPostGreSql);

            foreach (var objA in this.Dialog.TableDefinition.Attributes)
                ListColumns.Items.Add(objA.Name, true);
        }

        /// <summary>
        /// The directory must exist only on the desktop. Elsewhere the path is not checked, because
        /// the file goes to the application temp directory. The form closes as soon as Run returns.
        /// </summary>
        private void ButtonOK_Click(object sender, EventArgs e)
        {
            if (!Directory.Exists(TextDirectory.Text) && IsDesktop)
            {
                Application.MsgBox(Autodesk.Map.IM.Excel.Properties.Resources.TheDirectoryDoesNotExist);
                return;
            }

            // Beginnt den Export/Gewarteten in einem extra Thread
            mProgress.Status = Autodesk.Map.IM.Excel.Properties.Resources.sCreateSqlFile;
            mProgress.Run();
            this.Close();
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void mProgress_Execute(object sender, EventArgs e)
        {
            try
            {
                mSqlExport = new SqlExport();
                mSqlExport.UpdateStatus += mSqlExport_UpdateStatus;

                string strSourceTable = this.Dialog.TableName;
                // Builds "select * from" plus the table name as the connection's SQL builder
                // writes it, then appends the dialog filter as a where clause if it is non-empty.
                // Example: table T with filter ID > 5 gives select * from T where ID > 5, with T
                // in the builder's form.
                var sql = new StringBuilder();
                var sqlBuilder = Factory.GetInstance((Connection)Dialog.Connection).CreateSqlBuilder((Connection)Dialog.Connection);
                var table = ((Connection)Dialog.Connection).GetSchemaInfo().GetTable(Dialog.TableName);

                sql.Append("select * from ");
                sqlBuilder.AppendTableName(sql, table);

                if (!string.IsNullOrEmpty(Dialog.Filter))
                {
                    sql.Append(" where ");
                    sql.Append(this.Dialog.Filter);
                }

                string sourceSql = sql.ToString();

                // Config
                SqlExportFlavour exportType;
                // The selected key sets both the flavour and the file suffix. Example: table T
                // gives T.ctl for the Oracle loader, or T.sql for the other two. No selection or
                // an unknown key shows a message and returns, and finally still calls Done.
                switch (ListSqlFlavor.SelectedKey)
                {
                    case "OracleSqlLoader":
                        exportType = SqlExportFlavour.OracleSqlLoader;
                        strSourceTable = strSourceTable + ".ctl";
                        break;

                    case "OracleSql":
                        exportType = SqlExportFlavour.OracleSql;
                        strSourceTable = strSourceTable + ".sql";
                        break;

                    case "PostGreSql":
                        exportType = SqlExportFlavour.PostGreSql;
                        strSourceTable = strSourceTable + ".sql";
                        break;

                    default:
                        Application.MessageBox(string.Format(Autodesk.Map.IM.Excel.Properties.Resources.UnsupportedExportFlavor, ListSqlFlavor.SelectedValue));
                        return;
                }

                string strFileName;
                if (IsDesktop)
                {
                    strFileName = Path.Combine(TextDirectory.DirectoryName, strSourceTable);
                }
                else
                {
                    // Off the desktop the file name is random: Sql_ plus 32 hex digits plus .dat,
                    // appended to Application.TempDirectory. strSourceTable, for example T.sql,
                    // remains the name offered for download.
                    strFileName = Application.TempDirectory + "Sql_" + System.Guid.NewGuid().ToString().Replace("-", "") + @".dat";
                }

                // Status
                mProgress.Max = Dialog.Record.Count;

                // Welche Spalten sollen ausgeschlossen werden
                foreach (CheckedListBoxItem objItem in this.ListColumns.Items)
                {
                    // Each unchecked column is suppressed by its key, which Init set to the
                    // attribute name.
                    if (!objItem.Checked) mSqlExport.SuppressColumn(objItem.Key);
                }

                // Connection (not verwenden, connection wird von connections geholt)
                mSqlExport.Connection = (Connection)Document.Connection;
                // Zuerwendede Tabelle
                mSqlExport.SourceTableName = Dialog.TableName;
                // Als filter nur betroffene
                mSqlExport.SourceSql = sourceSql;
                mSqlExport.SqlFlavour = exportType;
                mSqlExport.Save(strFileName);

                // Direktes speichern nur in der Desktop möglich, nicht client/Server
                // Wenn die Datei kleiner als 1MB hat wird sie im Editor geöffnet.
                // Bei Clients/im Internet wird immer nur das Downloaddialog angezeigt.
                if (IsDesktop)
                {
                    var objFile = new System.IO.FileInfo(strFileName);
                    // Files under 1,000,000 bytes open maximized in Notepad without waiting;
                    // larger files are only saved.
                    if (objFile.Length < 1000000)
                        Microsoft.VisualBasic.Interaction.Shell($"notepad.exe \"{strFileName}\"", AppWinStyle.MaximizedFocus, false);
                }
                else
                {
                    Application.Web.DownloadFile(strFileName, strSourceTable);
                }
            }
            catch (Exception ex)
            {
                // Any exception is reported only by its message. The finally block ends the
                // progress task on every path, including the early return for an unknown flavour.
                Application.MessageBox(ex.Message);
            }
            finally
            {
                mProgress.Done();
            }
        }

        private void mSqlExport_UpdateStatus(object sender, EventArgs e)
        {
            // Sets the progress value to the exporter's running count of exported lines.
            mProgress.Value = +mSqlExport.ExportedLines;
        }
        private void mProgress_Canceled(object sender, EventArgs e)
        {
            // Sets the Cancel flag on the exporter instance assigned in the latest Execute.
            mSqlExport.Cancel = true;
        }

        private void ButtonCheckAll_Click(object sender, EventArgs e)
        {
            ListColumns.Items.CheckAll();
        }

        private void ButtonUnCheckAll_Click(object sender, EventArgs e)
        {
            ListColumns.Items.UnCheckAll();
        }

        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            Application.ShowHelp(Autodesk.Map.IM.Excel.Properties.Resources.help_ExportDialog);
        }

        /// <summary>
        /// Texts, positions and sizes come from the form's resource file through ApplyResources.
        /// Only tab order, button pictures and click handlers are set in code.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(SqlExportForm));
            ButtonOK = new Autodesk.Map.IM.Forms.Button();
            ButtonCancel = new Autodesk.Map.IM.Forms.Button();
            ListSqlFlavor = new Autodesk.Map.IM.Forms.ComboBox();
            LabelSqlFlavor = new Autodesk.Map.IM.Forms.Label();
            TextDirectory = new Autodesk.Map.IM.Forms.DirectoryTextBox();
            LabelOutputDirectory = new Autodesk.Map.IM.Forms.Label();
            ListColumns = new Autodesk.Map.IM.Forms.CheckedListBox();
            LabelColumns = new Autodesk.Map.IM.Forms.Label();
            ButtonCheckAll = new Autodesk.Map.IM.Forms.Button();
            ButtonUnCheckAll = new Autodesk.Map.IM.Forms.Button();
            ButtonHelp = new Autodesk.Map.IM.Forms.Button();
            // 
            // ButtonOK
            // 
            resources.ApplyResources(ButtonOK, "ButtonOK");
            ButtonOK.TabIndex = 6;
            ButtonOK.Click += ButtonOK_Click;
            // 
            // ButtonCancel
            // 
            resources.ApplyResources(ButtonCancel, "ButtonCancel");
            ButtonCancel.TabIndex = 7;
            ButtonCancel.Click += ButtonCancel_Click;
            // 
            // ListSqlFlavor
            // 
            ListSqlFlavor.AllowSelectionChangedEvent = null;
            resources.ApplyResources(ListSqlFlavor, "ListSqlFlavor");
            ListSqlFlavor.TabIndex = 1;
            // 
            // LabelSqlFlavor
            // 
            resources.ApplyResources(LabelSqlFlavor, "LabelSqlFlavor");
            LabelSqlFlavor.TabIndex = 3;
            // 
            // TextDirectory
            // 
            resources.ApplyResources(TextDirectory, "TextDirectory");
            TextDirectory.TabIndex = 5;
            // 
            // LabelOutputDirectory
            // 
            resources.ApplyResources(LabelOutputDirectory, "LabelOutputDirectory");
            LabelOutputDirectory.TabIndex = 5;
            // 
            // ListColumns
            // 
            resources.ApplyResources(ListColumns, "ListColumns");
            ListColumns.TabIndex = 2;
            // 
            // LabelColumns
            // 
            resources.ApplyResources(LabelColumns, "LabelColumns");
            // 
            // ButtonCheckAll
            // 
            resources.ApplyResources(ButtonCheckAll, "ButtonCheckAll");
            ButtonCheckAll.PictureFile = "Checkall";
            ButtonCheckAll.TabIndex = 3;
            ButtonCheckAll.Click += ButtonCheckAll_Click;
            // 
            // ButtonUnCheckAll
            // 
            resources.ApplyResources(ButtonUnCheckAll, "ButtonUnCheckAll");
            ButtonUnCheckAll.PictureFile = "UnCheckall";
            ButtonUnCheckAll.TabIndex = 4;
            ButtonUnCheckAll.Click += ButtonUnCheckAll_Click;
            // 
            // ButtonHelp
            // 
            resources.ApplyResources(ButtonHelp, "ButtonHelp");
            ButtonHelp.TabIndex = 8;
            ButtonHelp.Click += ButtonHelp_Click;
            // 
            // SqlExportForm
            // 
            ClientSize = new System.Drawing.Size(326, 149);
            ContainerName = "ButtonHelp";
            Controls.Add(LabelOutputDirectory);
            Controls.Add(TextDirectory);
            Controls.Add(LabelSqlFlavor);
            Controls.Add(ListSqlFlavor);
            Controls.Add(ButtonCancel);
            Controls.Add(ButtonOK);
            Controls.Add(ListColumns);
            Controls.Add(LabelColumns);
            Controls.Add(ButtonCheckAll);
            Controls.Add(ButtonUnCheckAll);
            Controls.Add(ButtonHelp);
            resources.ApplyResources(this, "$this");
        }
    }
}
