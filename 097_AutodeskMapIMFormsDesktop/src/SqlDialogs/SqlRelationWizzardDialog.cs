/*
 * Modal form showing a relation tree next to an editable SQL text box, with OK, Cancel and Help
 * buttons. Show reloads the tree for the given table and connection, then blocks in ShowDialog.
 * Each node the user selects replaces the text box contents with the SQL the tree generates. Sql
 * reads the text box, so edits typed by hand are included. Help, from the button or from F1, is
 * passed to Host.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Forms.Desktop.SqlDialogs
{
    internal class SqlRelationWizzardDialog : Form
    {
        #region Members
        /// <summary>
        /// This field is never assigned; the relations in use are held by SqlTree.
        /// </summary>
        private Relations mAllRels;
        private SqlRelationWizzard mHost;
        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.Button ButtonOK;
        internal System.Windows.Forms.Button ButtonCancel;
        internal SqlRelationWizzardTree SqlTree;
        internal System.Windows.Forms.RichTextBox SqlText;
        internal System.Windows.Forms.Panel Panel1;
        internal System.Windows.Forms.Button ButtonHelp;
        internal System.Windows.Forms.Splitter Splitter1;
        #endregion


        #region Constructors
        public SqlRelationWizzardDialog()
        {
            // Subscribed before the controls are built, so F1 on any control bubbles up to this
            // handler.
            HelpRequested += SqlRelationWizzardDialog_HelpRequested;
            InitializeComponent();
        }
        #endregion

        #region Methods


        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SqlRelationWizzardDialog));
            this.ButtonOK = new System.Windows.Forms.Button();
            this.ButtonCancel = new System.Windows.Forms.Button();
            this.SqlTree = new SqlRelationWizzardTree();
            SqlTree.AfterTreeNodeSelect += new System.EventHandler(SqlTree_AfterTreeNodeSelect);
            this.SqlText = new System.Windows.Forms.RichTextBox();
            this.Panel1 = new System.Windows.Forms.Panel();
            this.ButtonHelp = new System.Windows.Forms.Button();
            this.Splitter1 = new System.Windows.Forms.Splitter();
            this.Panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ButtonOK
            // 
            resources.ApplyResources(this.ButtonOK, "ButtonOK");
            this.ButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonOK.Name = "ButtonOK";
            // 
            // ButtonCancel
            // 
            resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.Name = "ButtonCancel";
            // 
            // SqlTree
            // 
            resources.ApplyResources(this.SqlTree, "SqlTree");
            this.SqlTree.Name = "SqlTree";
            // 
            // SqlText
            // 
            resources.ApplyResources(this.SqlText, "SqlText");
            this.SqlText.Name = "SqlText";
            // 
            // Panel1
            // 
            this.Panel1.Controls.Add(this.ButtonHelp);
            this.Panel1.Controls.Add(this.ButtonOK);
            this.Panel1.Controls.Add(this.ButtonCancel);
            resources.ApplyResources(this.Panel1, "Panel1");
            this.Panel1.Name = "Panel1";
            // 
            // ButtonHelp
            // 
            this.ButtonHelp.Click += new System.EventHandler(this.ButtonHelp_Click);
            resources.ApplyResources(this.ButtonHelp, "ButtonHelp");
            this.ButtonHelp.Name = "ButtonHelp";
            this.ButtonHelp.UseVisualStyleBackColor = true;
            // 
            // Splitter1
            // 
            resources.ApplyResources(this.Splitter1, "Splitter1");
            this.Splitter1.Name = "Splitter1";
            this.Splitter1.TabStop = false;
            // 
            // SqlRelationWizzardDialog
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.SqlText);
            this.Controls.Add(this.Splitter1);
            this.Controls.Add(this.SqlTree);
            this.Controls.Add(this.Panel1);
            this.Name = "SqlRelationWizzardDialog";
            this.ShowIcon = false;
            this.Panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region Members
        public SqlRelationWizzard Host
        {
            get { return mHost; }
            set { mHost = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// An extra two-argument overload, not Form.Show: it always opens the dialog modally and
        /// returns the button's DialogResult.
        /// </summary>
        public DialogResult Show(string sourceTableName, Connection connection)
        {
            SqlTree.Refresh(connection, sourceTableName);
            return base.ShowDialog();
        }
        #endregion

        #region Properties

        public string Sql
        {
            get { return SqlText.Text; }
        }
        #endregion

        #region Events
        private void SqlTree_AfterTreeNodeSelect(object sender, System.EventArgs e)
        {
            // Selecting a node overwrites any hand edits with freshly generated SQL. A node with
            // no relation yields an empty string.
            SqlText.Text = SqlTree.Sql;
        }
        #endregion


        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }

        private void SqlRelationWizzardDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        private void ShowHelp()
        {
            // Host must be set first, otherwise this throws a NullReferenceException.
            Host.OnRelationWizzardHelpRequested();
        }
    }


}
