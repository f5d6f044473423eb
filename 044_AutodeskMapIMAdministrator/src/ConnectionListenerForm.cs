/*
 * Logs the SQL text that a TBConnection executes into a text box while the form is open. Load
 * subscribes to the connection's scalar, reader and non-query events, and FormClosed unsubscribes
 * them, so logging covers exactly the time between those two events. Scalar and reader commands
 * are passed on only in all-statements mode. Every non-query reaches OnExecuteCommand, which in
 * the default DDL mode drops text that starts with a data keyword such as SELECT or UPDATE. The
 * buttons and the F4, F6 and F8 keys clear, copy or save the collected text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Administrator.Properties;
using Autodesk.Map.IM.ImageResources.Desktop;

namespace Autodesk.Map.IM.Administrator
{
    public class ConnectionListenerForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.RichTextBox rtbCommands;
        private readonly TBConnection _tbConnection;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnCopy;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.RadioButton rbnDDLStatements;
        private System.Windows.Forms.RadioButton rbnAllStatements;
        private Button btnSaveAs;
        private Button btnHelp;

        public ConnectionListenerForm(TBConnection tbConnection)
        {
            // Checked before InitializeComponent, so a null connection fails at once instead of
            // later in Load or FormClosed.
            if (tbConnection == null)
            {
                throw new ArgumentNullException("tbConnection");
            }
            _tbConnection = tbConnection;

            InitializeComponent();
        }

        private void ConnectionListenerForm_Load(object sender, EventArgs e)
        {
            Icon = Icons.GetWindowIcon(Resources.TopobaseAdminIconName);
            _tbConnection.ExecutingScalar += _tbConnection_ExecutingScalar;
            _tbConnection.ExecutingReader += _tbConnection_ExecutingReader;
            _tbConnection.ExecutingNonQuery += _tbConnection_ExecutingNonQuery;
        }       

        private void ConnectionListenerForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Unsubscribing keeps the connection from calling handlers that would write into the
            // closed form's text box.
            _tbConnection.ExecutingScalar -= _tbConnection_ExecutingScalar;
            _tbConnection.ExecutingReader -= _tbConnection_ExecutingReader;
            _tbConnection.ExecutingNonQuery -= _tbConnection_ExecutingNonQuery;
        }       

        private void _tbConnection_ExecutingScalar(object sender, CommandExecuteEventArgs e)
        {
            // In DDL mode, scalar and reader commands are dropped here and never reach the keyword
            // filter.
            if (rbnAllStatements.Checked)
            {
                OnExecuteCommand(sender, e);
            }
        }

        private void _tbConnection_ExecutingReader(object sender, CommandExecuteEventArgs e)
        {
            if (rbnAllStatements.Checked)
            {
                OnExecuteCommand(sender, e);
            }
        }

        private void _tbConnection_ExecutingNonQuery(object sender, CommandExecuteEventArgs e)
        {
            // Non-queries are always forwarded, and the mode takes effect only inside
            // OnExecuteCommand.
            OnExecuteCommand(sender, e);
        }

        private void OnExecuteCommand(object sender, CommandExecuteEventArgs e)
        {
            // Command events may arrive on a thread other than the UI thread. Invoke runs this
            // same method on the UI thread and blocks the caller until it finishes; on that second
            // call InvokeRequired is false, so the else branch does the work.
            if (InvokeRequired)
            {
                GenericDelegate<object, CommandExecuteEventArgs> d = OnExecuteCommand;
                Invoke(d, new object[] { sender, e });
            }
            else
            {
                String commandTxt = e.CommandText;

                if (rbnDDLStatements.Checked)
                {
                    // A case-insensitive prefix test: in DDL mode "update t set ..." is dropped,
                    // while "CREATE TABLE t ..." or "ALTER ..." is appended.
                    if (commandTxt.StartsWith("SELECT", StringComparison.OrdinalIgnoreCase) ||
                       commandTxt.StartsWith("INSERT", StringComparison.OrdinalIgnoreCase) ||
                       commandTxt.StartsWith("UPDATE", StringComparison.OrdinalIgnoreCase) ||
                       commandTxt.StartsWith("DELETE", StringComparison.OrdinalIgnoreCase) ||
                       commandTxt.StartsWith("EXPLAIN", StringComparison.OrdinalIgnoreCase) || 
                       commandTxt.StartsWith("LOCK", StringComparison.OrdinalIgnoreCase))
                    {
                        return;
                    }
                }
                // Each command becomes one line in the text box, ending with a newline.
                rtbCommands.AppendText(e.CommandText + "\n");
            }
        }                      

        private void btnClear_Click(object sender, EventArgs e)
        {
            rtbCommands.Clear();
        }

        private void btnCopy_Click(object sender, EventArgs e)
        {
            try
            {
                // The second argument keeps the text on the clipboard after the application exits.
                // A failure is shown in a message box instead of propagating.
                Clipboard.SetDataObject(rtbCommands.Text , true);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, Resources.Error, MessageBoxButtons.OK,
                   MessageBoxIcon.Error);
            }
        }

        private void btnSaveAs_Click(object sender, EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = Resources.SaveDialogTextFilter;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // Opens with append set to false, so an existing file is overwritten. Only I/O
                    // and security exceptions are caught and shown; any other exception
                    // propagates.
                    using (System.IO.StreamWriter sw = new System.IO.StreamWriter(dlg.FileName, false))
                    {
                        sw.Write(rtbCommands.Text);
                        sw.Flush();
                        sw.Close();
                    }
                }
                catch (System.IO.IOException ex)
                {
                    MessageBox.Show(ex.Message, Resources.Error, MessageBoxButtons.OK,
                       MessageBoxIcon.Error);
                }
                catch (System.Security.SecurityException ex)
                {
                    MessageBox.Show(ex.Message, Resources.Error, MessageBoxButtons.OK,
                       MessageBoxIcon.Error);
                }
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void rtbCommands_TextChanged(object sender, EventArgs e)
        {
            // The copy, clear and save buttons are enabled only while the text box holds text to
            // act on.
            btnCopy.Enabled = btnClear.Enabled = btnSaveAs.Enabled = 
                rtbCommands.Text.Length > 0;
        }

        private void rtbCommands_KeyDown(object sender, KeyEventArgs e)
        {
            // Keyboard shortcuts inside the text box: F4 clears, F6 copies and F8 saves, each by
            // calling the matching button handler directly.
            if (e.KeyCode == Keys.F4)
            {
                btnClear_Click(sender, e);
            }
            else
                if (e.KeyCode == Keys.F6)
                {
                btnCopy_Click(sender, e);
                }
                else if (e.KeyCode == Keys.F8)
                {
                    btnSaveAs_Click(sender, e);
                }
                   
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            Util.Help.HelpUtility.ShowDesktopHelp(this, Resources.help_ConnectionListenerForm);
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( ConnectionListenerForm ) );
          this.rtbCommands = new System.Windows.Forms.RichTextBox();
          this.btnClear = new System.Windows.Forms.Button();
          this.btnCopy = new System.Windows.Forms.Button();
          this.btnClose = new System.Windows.Forms.Button();
          this.rbnDDLStatements = new System.Windows.Forms.RadioButton();
          this.rbnAllStatements = new System.Windows.Forms.RadioButton();
          this.btnSaveAs = new System.Windows.Forms.Button();
          this.btnHelp = new System.Windows.Forms.Button();
          this.SuspendLayout();
          // 
          // rtbCommands
          // 
          resources.ApplyResources( this.rtbCommands, "rtbCommands" );
          this.rtbCommands.Name = "rtbCommands";
          this.rtbCommands.KeyDown += new System.Windows.Forms.KeyEventHandler( this.rtbCommands_KeyDown );
          this.rtbCommands.TextChanged += new System.EventHandler( this.rtbCommands_TextChanged );
          // 
          // btnClear
          // 
          resources.ApplyResources( this.btnClear, "btnClear" );
          this.btnClear.Name = "btnClear";
          this.btnClear.Click += new System.EventHandler( this.btnClear_Click );
          // 
          // btnCopy
          // 
          resources.ApplyResources( this.btnCopy, "btnCopy" );
          this.btnCopy.Name = "btnCopy";
          this.btnCopy.Click += new System.EventHandler( this.btnCopy_Click );
          // 
          // btnClose
          // 
          resources.ApplyResources( this.btnClose, "btnClose" );
          this.btnClose.Name = "btnClose";
          this.btnClose.Click += new System.EventHandler( this.btnClose_Click );
          // 
          // rbnDDLStatements
          // 
          this.rbnDDLStatements.Checked = true;
          resources.ApplyResources( this.rbnDDLStatements, "rbnDDLStatements" );
          this.rbnDDLStatements.Name = "rbnDDLStatements";
          this.rbnDDLStatements.TabStop = true;
          // 
          // rbnAllStatements
          // 
          resources.ApplyResources( this.rbnAllStatements, "rbnAllStatements" );
          this.rbnAllStatements.Name = "rbnAllStatements";
          // 
          // btnSaveAs
          // 
          resources.ApplyResources( this.btnSaveAs, "btnSaveAs" );
          this.btnSaveAs.Name = "btnSaveAs";
          this.btnSaveAs.Click += new System.EventHandler( this.btnSaveAs_Click );
          // 
          // btnHelp
          // 
          resources.ApplyResources( this.btnHelp, "btnHelp" );
          this.btnHelp.Name = "btnHelp";
          this.btnHelp.UseVisualStyleBackColor = true;
          this.btnHelp.Click += new System.EventHandler( this.btnHelp_Click );
          // 
          // ConnectionListenerForm
          // 
          this.AcceptButton = this.btnClose;
          resources.ApplyResources( this, "$this" );
          this.Controls.Add( this.btnHelp );
          this.Controls.Add( this.btnSaveAs );
          this.Controls.Add( this.rbnAllStatements );
          this.Controls.Add( this.rbnDDLStatements );
          this.Controls.Add( this.btnClose );
          this.Controls.Add( this.btnCopy );
          this.Controls.Add( this.btnClear );
          this.Controls.Add( this.rtbCommands );
          this.Name = "ConnectionListenerForm";
          this.FormClosed += new System.Windows.Forms.FormClosedEventHandler( this.ConnectionListenerForm_FormClosed );
          this.Load += new System.EventHandler( this.ConnectionListenerForm_Load );
          this.ResumeLayout( false );

        }
        #endregion
    }
}
