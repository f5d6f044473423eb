/*
 * Hosts a SqlSheetControl in a window, adds a Close item to the control's File menu, and connects
 * it to a database when the form loads. Command-line parameters containing a DatabaseType are
 * turned into a ConnectionIdentifier and opened directly. For Oracle, a second connection may also
 * be opened from user settings stored under the "SqlSheet" section. Otherwise the control's own
 * Connect is used, and if that fails the form closes. The title is rebuilt whenever the connection
 * changes. On closing, the control is shut down with Done and then both connections are closed.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Util;
using Autodesk.Map.IM.ImageResources.Desktop;

namespace Autodesk.Map.IM.SqlSheet
{
    /// <summary>
    /// Top-level window that wraps a single SqlSheetControl and handles its connection setup and
    /// teardown.
    /// </summary>
    public class SqlSheetForm : Form
    {
        ///<summary>
        /// Gets the SqlSheetControl.
        ///</summary>
        public SqlSheetControl SqlSheetControl
        {
            get
            {
                return sqlSheetControl1;
            }
        }

        //System settings
        private Disk _diskSettings = new Disk();

        #region form controls
        private IContainer components;

        private SqlSheetControl sqlSheetControl1;
        #endregion

        /// <summary>
        /// Created here but only added to the control's File menu in MainForm_Load, after the
        /// control exists.
        /// </summary>
        ToolStripSeparator MenuFileCloseSeparator = new ToolStripSeparator();
        ToolStripMenuItem MenuFileClose = new ToolStripMenuItem();

        public SqlSheetForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // The FormLocatorDisk instance is not kept in a field.
            Icon = Icons.GetWindowIcon(IconNames.SqlSheet);
            new FormLocatorDisk(this, true);

            // Keeps the title in step with whichever connection the control currently holds.
            sqlSheetControl1.ConnectionChanged += new EventHandler(sqlSheetControl1_ConnectionChanged);

            MenuFileClose.Click += new EventHandler(MenuFileClose_Click);
        }

        void MenuFileClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Format arguments are, in order, the assembly version, the database type of the
        /// connection identifier and the engine's display name. Connection and Engine are read
        /// without null checks.
        /// </summary>
        void sqlSheetControl1_ConnectionChanged(object sender, EventArgs e)
        {
            string version = GetType().Assembly.GetName().Version.ToString();

            this.Text = string.Format(CultureInfo.CurrentCulture, Properties.Resources.SqlSheetFormTitle, version, 
                this.sqlSheetControl1.Connection.Identifier.DatabaseType, this.sqlSheetControl1.Engine.DbTools.Specific.GetTitleDisplayName());
        }

        /// <summary>
        /// The menu items are added before Init, and the connection check runs after Init. A
        /// connection that Init already left open is kept as it is.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            sqlSheetControl1.ConnectControlsEnabled = true;

            MenuFileClose.Text = Properties.Resources.MenuClose;
            ((ToolStripDropDownItem)sqlSheetControl1.FileMenuItem).DropDownItems.Add(MenuFileCloseSeparator);
            ((ToolStripDropDownItem)sqlSheetControl1.FileMenuItem).DropDownItems.Add(MenuFileClose);
            sqlSheetControl1.Init();

            // Consider the program argument override the last Query database connection properties
            if (sqlSheetControl1.Connection == null || sqlSheetControl1.Connection.State != System.Data.ConnectionState.Open)
            {
                ConnectToDatabase();
            }
        }

        /// <summary>
        /// Chooses between a command-line connection and the control's standard Connect. Either the
        /// control ends up connected or the form is closed.
        /// </summary>
        private void ConnectToDatabase()
        {
            // establish DB Connection
            Connection otherDatabaseConnection = null;

            Connection secondaryOracleConnection = null;

            // arguments used to connect to existing database instead of the standard connection used last time
            CommandLine commandlineParser = new CommandLine();
            string argument = commandlineParser.GetCommandLine();
            // Without an '=' in the command line, parsing is skipped and the standard connection
            // is used.
            if (argument.Length > 0 && argument.Contains("="))
            {
                Dictionary<string, string> parameters = commandlineParser.GetParameters();
                if (parameters.ContainsKey("PlainPassword"))
                {
                    // A clear-text PlainPassword is encrypted and stored under Password before the
                    // identifier is built.
                    parameters.Add("Password", Cryptography.Encrypt(parameters["PlainPassword"]));
                }
                if (parameters.ContainsKey("DatabaseType"))
                {
                    ConnectionIdentifier ci;
                    // If TryCreate fails, otherDatabaseConnection stays null and the standard
                    // connection path runs.
                    if (ConnectionIdentifier.TryCreate(parameters, out ci))
                    {
                        try
                        {
                            otherDatabaseConnection = new Connection(ci);
                            otherDatabaseConnection.Open();

                            // If a secondary Oracle connection is needed, will be opened based on diskSettings
                            if (ci is ConnectionIdentifier.Oracle)
                            {
                                // An empty SysUsername setting means no secondary connection is
                                // attempted.
                                string username = _diskSettings.ReadString("SqlSheet", "SysUsername", Dependency.CurrentUser);
                                if (username.Length > 0)
                                {
                                    string encryptedPass = _diskSettings.ReadString("SqlSheet", "SysPassword", Dependency.CurrentUser);
                                    string service = _diskSettings.ReadString("SqlSheet", "Service", Dependency.CurrentUser);

                                    var identifier = ConnectionIdentifier.Create("Oracle");
                                    var sysOracleIdentifier = (ConnectionIdentifier.Oracle)identifier;
                                    sysOracleIdentifier.UserName = username;
                                    // The stored SysPassword is decrypted before it is assigned to
                                    // the identifier.
                                    sysOracleIdentifier.Password = Cryptography.Decrypt(encryptedPass);
                                    sysOracleIdentifier.ServiceName = service;

                                    try
                                    {
                                        secondaryOracleConnection = new Connection(sysOracleIdentifier);
                                        secondaryOracleConnection.Open();
                                    }
                                    catch (System.Exception ex)
                                    {
                                        // A failed secondary connection also discards the primary,
                                        // so control falls through to the standard Connect.
                                        otherDatabaseConnection = null;
                                        secondaryOracleConnection = null;
                                        MessageBox.Show(Properties.Resources.ConnectionFailed + "\n\r" + ex.Message, Properties.Resources.Information);
                                    }

                                }

                            }
                        }
                        catch (System.Exception ex)
                        {
                            // Any failure creating or opening the primary reports the error and
                            // falls back to the standard connection.
                            otherDatabaseConnection = null;
                            MessageBox.Show(Properties.Resources.ConnectionFailed + "\n\r" + ex.Message, Properties.Resources.Information);
                        }
                    }
                }
            }

            // Null here covers every case: no arguments, no DatabaseType, an identifier that could
            // not be created, or a failed open.
            if (otherDatabaseConnection  == null)
            {
                if (sqlSheetControl1.Connect())
                {
                    sqlSheetControl1.OutputTextBox.Text = "";
                }
                else
                {
                    // Minimizing first hides the empty window while it closes.
                    WindowState = FormWindowState.Minimized;
                    Close();
                }
            }
            else
            {
                // secondaryOracleConnection is null unless the identifier is Oracle and a
                // secondary connection opened successfully.
                this.sqlSheetControl1.Connect(otherDatabaseConnection, secondaryOracleConnection);
            }
        }

        /// <summary>
        /// Done runs before the connections are closed. Each Close has its own empty catch, so a
        /// failure on one still lets the other be closed and the form finish closing.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            sqlSheetControl1.Done();

            if (sqlSheetControl1.Connection != null)
            {
                try
                {
                    sqlSheetControl1.Connection.Close();
                }
                catch
                {
                }
            }

            if (sqlSheetControl1.SysConnection != null)
            {
                try
                {
                    sqlSheetControl1.SysConnection.Close();
                }
                catch
                {
                }
            }
        }

        #region Dispose

        /// <summary>
        /// Disposes designer components only on explicit disposal, then defers to the base Form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Designer code that creates the control, applies resources and wires the Load and
        /// FormClosing handlers. The form's Name is "MainForm", which matches the handler names.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SqlSheetForm));
            this.sqlSheetControl1 = new Autodesk.Map.IM.SqlSheet.SqlSheetControl();
            this.SuspendLayout();
            // 
            // sqlSheetControl1
            // 
            resources.ApplyResources(this.sqlSheetControl1, "sqlSheetControl1");
            this.sqlSheetControl1.Name = "sqlSheetControl1";
            // 
            // SqlSheetForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.sqlSheetControl1);
            this.Name = "MainForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
