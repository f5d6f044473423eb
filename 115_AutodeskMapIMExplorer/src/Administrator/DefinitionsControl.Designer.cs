using System.ComponentModel;
using Autodesk.Map.IM.Data.Explorer;
using System.Windows.Forms;
using System;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Explorer.Properties;

namespace Autodesk.Map.IM.Explorer.Administrator
{
  /// <summary>
  /// Nodig om LogicalDefinition vanuit tab of tooltip aan te passen/maken
  /// </summary>
  public class DefinitionsControl : UserControl
    {
        /// <summary>
        /// Set MainForm Property to Explorer
        /// </summary>
        private MainForm parentForm = null;


        #region Windows.Form Designer Code
        /// <summary> 
        /// Required designer variable.
        /// </summary>		
        private Splitter splitterVer;
        private Container components = null;
        private GroupBox gbxAvailableStmts;
        private TreeStatementsControl treeAvailableStmts;
        private GroupBox gbxDefinition;
        private TreeDefinitionControl treeDefinition;
        private TreeDefinitionsControl treeDefinitions;
        private Panel pnlButtons;
        private Button btnReset;
        private Button btnSave;
        private Panel pnlDefinition;
        private TreeStatementControl treeStatement;
        private GroupBox gbxStatement;
        private Splitter splitterHor;
        private Panel pnlStatement;
        private Panel pnlAvailableStmts;
        private Panel pnlTop;


        public DefinitionsControl()
        {
            //
            // Required for Windows.Form Designer support
            //
            InitializeComponent();
        }

        /// <summary> 
        /// Vragen om logical definition op te slaan
        /// </summary>
        /// <param name="refreshTree"></param>
        internal void AskForSave(bool refreshTree)
        {
            if (treeDefinition.Definition != null)
            {
                if (treeDefinition.Definition.IsModified)
                {
                    treeDefinitions.NotRefresh = true;
                    this.parentForm.tabControl1.SelectTab(this.parentForm.tpCategories);
                    DialogResult Result = MessageBox.Show(String.Format(Resources.SaveYourChangesInTheDefinition, treeDefinition.Definition.Name), Resources.Warning, System.Windows.Forms.MessageBoxButtons.YesNo,
                                                               System.Windows.Forms.MessageBoxIcon.Warning);
                    if (Result == System.Windows.Forms.DialogResult.Yes)
                    {
                        try
                        {

                            treeDefinition.Definition.Update();
                            if (refreshTree)
                            {
                                treeDefinitions.RefreshTree();
                            }
                        }
                        catch (IMException e)
                        {
                            if (e is UniqueConstraintViolatedException)
                            {
                                System.Windows.Forms.MessageBox.Show(Resources.Exception_DefinitionNameAlreadyExists, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            else if (e is ValueTooLargeException)
                            {
                                System.Windows.Forms.MessageBox.Show(Resources.ValLargerThanPrecision, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            else
                            {
                                System.Windows.Forms.MessageBox.Show(e.Message, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            treeDefinition.Definition.Reset();
                        }
                    }
                    else
                    {
                        treeDefinition.Definition.Reset();
                    }
                    treeDefinition.Definition = treeDefinition.Definition;
                    treeDefinitions.NotRefresh = false;
                }
            }
        }

        /// <summary>
        /// Refresh UserControl
        /// </summary>
        public void Refresh()
        {
            treeDefinitions.RefreshTree();
            treeStatement.Refresh();
        }
        /// <summary>
        /// Als het tabje niet meer getoond wordt moet er gekeken worden
        /// Misschien wil de user nog wat opslaan dat hij veranderd heeft
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mainForm_Invisible(object sender, EventArgs e)
        {
            if (Visible)
            {
                return;
            }
            AskForSave(true);
        }

        /// <summary>
        /// Misschien wil de user nog wat opslaan dat hij veranderd heeft
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>		
        private void mainForm_Closing(object sender, Autodesk.Map.IM.Forms.Events.CancelEventArgs e)
        {
            parentForm.VisibleChanged -= new EventHandler(mainForm_Invisible);
            AskForSave(false);
        }

        #region gui events
        private void treeControl1_AfterSelect(object sender, AfterSelectEventArgs e)
        {
            pnlDefinition.Visible = false;
            pnlStatement.Visible = false;


            if (e.SelectedObject is TreeStatement)
            {
                pnlStatement.Visible = true;
                treeStatement.Statement = e.SelectedObject as TreeStatement;
            }
            else if (e.SelectedObject is TreeDefinition)
            {
                pnlDefinition.Visible = true;
                treeDefinition.Definition = e.SelectedObject as TreeDefinition;
            }
        }
        private void treeDefinitions_BeforeSelect(object sender, System.ComponentModel.CancelEventArgs e)
        {
            AskForSave(false);
        }

        private void btnSave_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (treeDefinitions.IsDefinitionNameConflict(treeDefinition.Definition.Name))
                {
                    string message = String.Format(Resources.DefinitionNameAlreadyExist, treeDefinition.Definition.Name);
                    MessageBox.Show(message, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    return;
                }
                else
                {
                    treeDefinition.Definition.Update();
                    treeDefinitions.RefreshTree();
                    treeDefinition.Definition = treeDefinition.Definition;
                }
            }
            catch (IMException Ex)
            {
                if (Ex is Autodesk.Map.IM.Exception.DbException.UniqueConstraintViolatedException)
                {
                    System.Windows.Forms.MessageBox.Show(Resources.Exception_DefinitionNameAlreadyExists, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (Ex is Autodesk.Map.IM.Exception.DbException.ValueTooLargeException)
                {
                    System.Windows.Forms.MessageBox.Show(Resources.ValLargerThanPrecision, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(Ex.Message, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

        }


        private void btnReset_Click(object sender, System.EventArgs e)
        {
            try
            {
                treeDefinition.Definition.Reset();
                treeDefinitions.RefreshTree();
            }
            catch (IMException Ex)
            {
                System.Windows.Forms.MessageBox.Show(Ex.Message, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            treeDefinition.Definition = treeDefinition.Definition;
        }
        #endregion

        private void StatementChanged(object sender, Autodesk.Map.IM.Data.Explorer.Events.StatementEventArgs e)
        {
            treeDefinitions.RefreshTree();
            treeStatement.Statement = treeStatement.Statement;
        }


        #endregion
        #region Properties

        public MainForm MainForm
        {
            get
            {
                return parentForm;
            }
            set
            {
                if (parentForm != null)
                {
                    parentForm.VisibleChanged -= new EventHandler(mainForm_Invisible);
                    parentForm.Closing -= new Autodesk.Map.IM.Forms.Events.CancelEventHandler(mainForm_Closing);
                }
                parentForm = value;
                treeDefinition.MainForm = this.MainForm;
                treeDefinitions.Explorer = this.Explorer;
                treeStatement.MainForm = this.MainForm;
                treeAvailableStmts.Explorer = this.Explorer;


                if (parentForm != null)
                {
                    parentForm.StatementsControl.OnStatementUpdated += new Autodesk.Map.IM.Data.Explorer.Events.StatementEventHandler(StatementChanged); 
                    parentForm.VisibleChanged += new EventHandler(mainForm_Invisible);
                    parentForm.Closing += new Autodesk.Map.IM.Forms.Events.CancelEventHandler(mainForm_Closing);

                }
                if (Explorer != null)
                {
                    treeDefinitions.RefreshTree();
                    treeAvailableStmts.RefreshTree();

                }
            }
        }

        /// <summary>
        /// Shortcut for MainForm.treeExplorer
        /// </summary>
        public TreeExplorer Explorer
        {
            get
            {
                if (this.MainForm != null)
                {
                    return this.MainForm.Explorer;
                }
                return null;
            }
        }
        /// <summary>
        /// Shortcut for MainForm.Document
        /// </summary>
        public Autodesk.Map.IM.Forms.Document Document
        {
            get
            {
                if (parentForm != null)
                {
                    return parentForm.Document;
                }
                return null;
            }
        }



        public object SelectedObject
        {
            get
            {
                return treeDefinitions.SelectedObject;
            }
            set
            {
                treeDefinitions.SelectedObject = value;
            }
        }
        #endregion
        #region Designer

        /// <summary>
        /// Clean up any resources being used.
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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DefinitionsControl));
            this.splitterVer = new System.Windows.Forms.Splitter();
            this.splitterHor = new System.Windows.Forms.Splitter();
            this.pnlDefinition = new System.Windows.Forms.Panel();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.gbxDefinition = new System.Windows.Forms.GroupBox();
            this.treeDefinition = new TreeDefinitionControl();
            this.pnlStatement = new System.Windows.Forms.Panel();
            this.gbxStatement = new System.Windows.Forms.GroupBox();
            this.treeStatement = new TreeStatementControl();
            this.pnlAvailableStmts = new System.Windows.Forms.Panel();
            this.gbxAvailableStmts = new System.Windows.Forms.GroupBox();
            this.treeAvailableStmts = new TreeStatementsControl();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.treeDefinitions = new TreeDefinitionsControl();
            this.pnlDefinition.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.gbxDefinition.SuspendLayout();
            this.pnlStatement.SuspendLayout();
            this.gbxStatement.SuspendLayout();
            this.pnlAvailableStmts.SuspendLayout();
            this.gbxAvailableStmts.SuspendLayout();
            this.pnlTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitterVer
            // 
            resources.ApplyResources(this.splitterVer, "splitterVer");
            this.splitterVer.Name = "splitterVer";
            this.splitterVer.TabStop = false;
            // 
            // splitterHor
            // 
            resources.ApplyResources(this.splitterHor, "splitterHor");
            this.splitterHor.Name = "splitterHor";
            this.splitterHor.TabStop = false;
            // 
            // pnlDefinition
            // 
            this.pnlDefinition.Controls.Add(this.pnlButtons);
            this.pnlDefinition.Controls.Add(this.gbxDefinition);
            resources.ApplyResources(this.pnlDefinition, "pnlDefinition");
            this.pnlDefinition.Name = "pnlDefinition";
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnReset);
            this.pnlButtons.Controls.Add(this.btnSave);
            resources.ApplyResources(this.pnlButtons, "pnlButtons");
            this.pnlButtons.Name = "pnlButtons";
            // 
            // btnReset
            // 
            resources.ApplyResources(this.btnReset, "btnReset");
            this.btnReset.Name = "btnReset";
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // gbxDefinition
            // 
            resources.ApplyResources(this.gbxDefinition, "gbxDefinition");
            this.gbxDefinition.Controls.Add(this.treeDefinition);
            this.gbxDefinition.Name = "gbxDefinition";
            this.gbxDefinition.TabStop = false;
            // 
            // treeDefinition
            // 
            this.treeDefinition.Definition = null;
            resources.ApplyResources(this.treeDefinition, "treeDefinition");
            this.treeDefinition.MainForm = null;
            this.treeDefinition.Name = "treeDefinition";
            // 
            // pnlStatement
            // 
            this.pnlStatement.Controls.Add(this.gbxStatement);
            resources.ApplyResources(this.pnlStatement, "pnlStatement");
            this.pnlStatement.Name = "pnlStatement";
            // 
            // gbxStatement
            // 
            resources.ApplyResources(this.gbxStatement, "gbxStatement");
            this.gbxStatement.Controls.Add(this.treeStatement);
            this.gbxStatement.Name = "gbxStatement";
            this.gbxStatement.TabStop = false;
            // 
            // treeStatement
            // 
            resources.ApplyResources(this.treeStatement, "treeStatement");
            this.treeStatement.MainForm = null;
            this.treeStatement.Name = "treeStatement";
            this.treeStatement.Statement = null;
            // 
            // pnlAvailableStmts
            // 
            this.pnlAvailableStmts.Controls.Add(this.gbxAvailableStmts);
            resources.ApplyResources(this.pnlAvailableStmts, "pnlAvailableStmts");
            this.pnlAvailableStmts.Name = "pnlAvailableStmts";
            // 
            // gbxAvailableStmts
            // 
            resources.ApplyResources(this.gbxAvailableStmts, "gbxAvailableStmts");
            this.gbxAvailableStmts.Controls.Add(this.treeAvailableStmts);
            this.gbxAvailableStmts.Name = "gbxAvailableStmts";
            this.gbxAvailableStmts.TabStop = false;
            // 
            // treeAvailableStmts
            // 
            resources.ApplyResources(this.treeAvailableStmts, "treeAvailableStmts");
            this.treeAvailableStmts.Explorer = null;
            this.treeAvailableStmts.Name = "treeAvailableStmts";
            this.treeAvailableStmts.SelectedStatement = null;
            this.treeAvailableStmts.Username = null;
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.pnlDefinition);
            this.pnlTop.Controls.Add(this.pnlStatement);
            resources.ApplyResources(this.pnlTop, "pnlTop");
            this.pnlTop.Name = "pnlTop";
            // 
            // treeDefinitions
            // 
            resources.ApplyResources(this.treeDefinitions, "treeDefinitions");
            this.treeDefinitions.Explorer = null;
            this.treeDefinitions.Name = "treeDefinitions";
            this.treeDefinitions.SelectedObject = null;
            this.treeDefinitions.BeforeSelect += new BeforeSelectEventHandler(this.treeDefinitions_BeforeSelect);
            this.treeDefinitions.AfterSelect += new AfterSelectEventHandler(this.treeControl1_AfterSelect);
            // 
            // DefinitionsControl
            // 
            this.Controls.Add(this.splitterHor);
            this.Controls.Add(this.pnlAvailableStmts);
            this.Controls.Add(this.pnlTop);
            this.Controls.Add(this.splitterVer);
            this.Controls.Add(this.treeDefinitions);
            this.Name = "DefinitionsControl";
            resources.ApplyResources(this, "$this");
            this.pnlDefinition.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.gbxDefinition.ResumeLayout(false);
            this.pnlStatement.ResumeLayout(false);
            this.gbxStatement.ResumeLayout(false);
            this.pnlAvailableStmts.ResumeLayout(false);
            this.gbxAvailableStmts.ResumeLayout(false);
            this.pnlTop.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
