/*
 * Provides an administration page where job templates are listed in a SQL-driven tree and can be
 * created, edited and deleted, with user-group security opened from a button or menu item. Nothing
 * that reads Document runs in the constructor; on the first activation the page passes the
 * document to the embedded topology checker page, shows a warning when the connection is not
 * job-enabled, loads tree definition 403, builds the context menu items and selects the first
 * node. Tree selection decides which buttons and menu items are enabled. Create, edit and delete
 * go through Document.Connection.JobTemplates and then refresh the tree. Failures during create
 * and edit go through HandleException and are rethrown if the handler reports them as unhandled.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Explorer;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using static Autodesk.Map.IM.Forms.Extensions;
using Autodesk.Map.IM.Forms.SqlTreeView;
using Autodesk.Map.IM.Forms.UserControls;
using Autodesk.Map.IM.ImageResources.Desktop;

namespace Autodesk.Map.IM.JobManager.Administrator
{
    public class JobManagerAdminPage : DocumentAdminPage
    {
        #region Constructor / Destructor

        /// <summary>
        /// Builds the controls, realigns the embedded topology page against the tree view width and
        /// the help button position, and sets the captions. Setup that needs Document is left to
        /// activatedFirstTime.
        /// </summary>
        public JobManagerAdminPage()
        {
            InitializeComponent();
            
            // Necessary because of a bug in Visual Studio:
            // http://connect.microsoft.com/VisualStudio/feedback/details/709562/custom-components-located-inside-tableless-panel-are-misplaced-after-hidpi-minimizing
            topologyJobsCheckerAdminPage1.ReLayoutUnderHiPPI(sqlTreeView.Width, btnHelp.Left);

            Text = Properties.Resources.jobAdministrator;
            MenuItemText = Properties.Resources.MenuItemJobAdministrator;

            ActivatedFirstTime += activatedFirstTime;
        }

        #endregion Constructor / Destructor

        #region Properties

        /// <summary>
        /// Aliases for the designer tree view and its current item, so the handlers below read the
        /// live selection each time they are used.
        /// </summary>
        private SqlTreeView TreeView
        {
            get { return sqlTreeView; }
        }

        private TreeItem SelectedItem
        {
            get { return TreeView.SelectedTreeItem; }
        }

        /// <summary>
        /// Resolves the selected tree item to a job template, or returns null when nothing is
        /// selected or the item has another StatementID.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods")]
        private JobTemplate SelectedJobTemplate
        {
            get
            {
                // Only items whose StatementID is 402 map to templates. Their Key is converted to
                // a long with the invariant culture and used as the index into JobTemplates.
                if (SelectedItem != null && SelectedItem.StatementID == 402L)
                    return Document.Connection.JobTemplates[Convert.ToInt64(SelectedItem.Key, CultureInfo.InvariantCulture)];
                else
                    return null;
            }
        }

        #endregion

        #region Event Handler

        /// <summary>
        /// The order matters here. Selecting the first node raises AfterSelect, and that handler
        /// enables or disables miCreate, miEdit and miDelete, so InitializeContextMenu must run
        /// before the selection.
        /// </summary>
        private void activatedFirstTime(object sender, EventArgs e)
        {
            topologyJobsCheckerAdminPage1.Initialize(Document);
            gbxDocumentNotJobEnabledWarning.Visible = !Document.Connection.IsJobEnabled;
            lblWarning.Text = Properties.Resources.WarningDocumentNotJobEnabled;
            pbWarning.Image = IconAsImage.Warning;
            InitializeTreeView();
            InitializeContextMenu();
            if (TreeView.Nodes.Count > 0)
                TreeView.SelectedNode = TreeView.Nodes[0];
        }

        /// <summary>
        /// Points the tree at the document and shows the tree definition fetched with id 403.
        /// </summary>
        private void InitializeTreeView()
        {
            var definition = Document.Connection.TreeExplorer.Definitions[403L];

            TreeView.Document = Document;

            // If no definition 403 is found, the tree keeps whatever definitions it already has
            // before the refresh.
            if (definition != null)
            {
                TreeView.Definitions.Clear();
                TreeView.Definitions.Add(definition);
            }

            TreeView.RefreshTree();

            // Handlers are attached after the first refresh, so selection changes caused by
            // loading do not reach SetButtonsAndMenuItemsState.
            TreeView.ContextMenuPopUp += onTreeViewContextMenu;
            TreeView.AfterSelect += onTreeViewAfterSelect;
        }

        /// <summary>
        /// Creates the four menu item fields once. The same instances are added to the tree's popup
        /// menu and are also enabled or disabled alongside the matching buttons.
        /// </summary>
        private void InitializeContextMenu()
        {
            // Create
            miCreate = new ToolStripMenuItem();
            miCreate.Text = Properties.Resources.templateCreate;
            miCreate.Click += btnCreate_Click;

            // Edit
            miEdit = new ToolStripMenuItem();
            miEdit.Text = Properties.Resources.templateEdit;
            miEdit.Click += btnEdit_Click;

            // Delete
            miDelete = new ToolStripMenuItem();
            miDelete.Text = Properties.Resources.templateDelete;
            miDelete.Click += btnDelete_Click;

            // Security
            miJobTemplateSecurity = new ToolStripMenuItem();
            miJobTemplateSecurity.Text = Properties.Resources.TemplateSecurity;
            miJobTemplateSecurity.Click += miJobTemplateSecurity_Click;
        }

        private void onTreeViewAfterSelect(object sender, EventArgs e)
        {
            SetButtonsAndMenuItemsState();
        }

        /// <summary>
        /// Adds the same four item instances on every popup. A ToolStripItem added to a strip
        /// leaves any previous owner, so the items are reused, not duplicated.
        /// </summary>
        private void onTreeViewContextMenu(object sender, ContextMenuEventArgs e)
        {
            e.ContextMenuStrip.Items.Add(miCreate);
            e.ContextMenuStrip.Items.Add(miEdit);
            e.ContextMenuStrip.Items.Add(miDelete);
            e.ContextMenuStrip.Items.Add(miJobTemplateSecurity);
        }

        /// <summary>
        /// Keeps each button and its matching menu item in step. miJobTemplateSecurity is not
        /// touched here, so it stays enabled.
        /// </summary>
        private void SetButtonsAndMenuItemsState()
        {
            btnCreate.Enabled = miCreate.Enabled = IsCreateJobTemplateValid;
            btnDelete.Enabled = miDelete.Enabled = IsDeleteJobTemplateValid;
            btnEdit.Enabled = miEdit.Enabled = IsEditJobTemplateValid;
        }

        private bool IsCreateJobTemplateValid
        {
            get { return true; }
        }

        /// <summary>
        /// Edit and delete need a selected item with StatementID 402, the same test
        /// SelectedJobTemplate uses, so both handlers find a template when their controls are
        /// enabled.
        /// </summary>
        private bool IsEditJobTemplateValid
        {
            get { return SelectedItem != null && 402L == SelectedItem.StatementID; }
        }

        private bool IsDeleteJobTemplateValid
        {
            get { return SelectedItem != null && 402L == SelectedItem.StatementID; }
        }

        private bool IsSetPasswordValid
        {
            get { return true; }
        }

        /// <summary>
        /// Opens the feature-class dialog with no template, builds a new template from the result,
        /// stores it and refreshes the tree.
        /// </summary>
        private void btnCreate_Click(object sender, EventArgs e)
        {
            var form = new AdminFormJobSelectFeatureClass(Document, null);

            if (form.ShowDialog() != DialogResult.OK)
                return;

            // An empty selection ends the create with an information message, and no template
            // object is stored.
            if (form.CheckedFeatureClasses.Count <= 0)
            {
                MessageBox.Show(Properties.Resources.errTemplateNoFeatureClass,
                    Properties.Resources.CreateJobTemplate, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            var jobtemplate = new JobTemplate(Document.Connection);
            jobtemplate.Name = form.JobTemplateName;

            // Adds one restriction entry per restricted user group, keyed by the group's ID.
            foreach (var userGroup in form.RestrictedUserGroups)
            {
                var jobTemplateUserGroupRestriction = new JobTemplateUserGroupRestriction();
                jobTemplateUserGroupRestriction.UserGroupId = userGroup.ID;
                jobtemplate.UserGroupRestrictionList.Add(jobTemplateUserGroupRestriction);
            }

            try
            {
                // The template is added to the collection first, and its feature classes are
                // attached afterwards inside the same try block.
                Document.Connection.JobTemplates.Add(jobtemplate);
                foreach (var featureClass in form.CheckedFeatureClasses)
                {
                    jobtemplate.AddFeatureClass(featureClass);
                }

                TreeView.RefreshTree();
            }
            catch (System.Exception ex)
            {
                // The callback handles only the ShowMessageBox action. It shows the name-exists
                // text for UniqueConstraintViolatedException and the formatted create error
                // otherwise, and returns true to mark the exception as handled. Any other action
                // returns false, and then the original exception is rethrown.
                if (!ex.HandleException(Document, ProductInfo.CurrentProductName, (exception, result, action, title) =>
                {
                    if (action == Response.ShowMessageBox)
                    {
                        if (ex is UniqueConstraintViolatedException)
                        {
                            TaskDialog.Show(this, Properties.Resources.ErrJobTemplateNameAlreadyExists, title, TaskDialogButtons.Ok, TaskDialogIcons.None);
                        }
                        else
                        {
                            TaskDialog.Show(this,
                                string.Format(Properties.Resources.ErrUnableToCreateJobTemplate, ex.Message),
                                title, TaskDialogButtons.Ok, TaskDialogIcons.None);
                        }

                        return true;
                    }

                    return false;
                }))
                {
                    throw;
                }
            } // try
        } // btnCreate_Click()

        /// <summary>
        /// Opens the dialog preloaded with the selected template, then rewrites the template's
        /// name, feature classes and user-group restrictions from the dialog before calling Update.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            var jobTemplate = SelectedJobTemplate;
            var form = new AdminFormJobSelectFeatureClass(Document, jobTemplate);

            if (form.ShowDialog() != DialogResult.OK)
                return;

            if (form.CheckedFeatureClasses.Count <= 0)
            {
                MessageBox.Show(Properties.Resources.errTemplateNoFeatureClass);
                return;
            }

            // The old name is kept so the error callback below can put it back.
            string originalJobTemplateName = jobTemplate.Name;
            SelectedJobTemplate.Name = form.JobTemplateName;

            // All current feature classes are removed and the checked ones re-added, so afterwards
            // the template holds exactly the dialog's selection.
            foreach (var featureClass in jobTemplate.FeatureClasses)
            {
                jobTemplate.RemoveFeatureClass(featureClass);
            }

            foreach (var featureClass in form.CheckedFeatureClasses)
            {
                jobTemplate.AddFeatureClass(featureClass);
            }

            // Reconciles restrictions by group ID. For example, existing {A, B} with dialog
            // selection {B, C}: B is removed from the map and kept, C gets a new entry, and A is
            // left in the map and is then removed from the list, giving {B, C}.
            var userGroupRestrictions = new HashMap<Guid, JobTemplateUserGroupRestriction>();
            foreach (var userGroupMembership in jobTemplate.UserGroupRestrictionList)
            {
                userGroupRestrictions.Add(userGroupMembership.UserGroupId, userGroupMembership);
            }

            // Take the origin restictions, except for those that are unchanged.
            foreach (var userGroup in form.RestrictedUserGroups)
            {
                if (!userGroupRestrictions.Remove(userGroup.ID))
                {
                    var jobTemplateUserGroupRestriction = new JobTemplateUserGroupRestriction();
                    jobTemplateUserGroupRestriction.UserGroupId = userGroup.ID;
                    jobTemplate.UserGroupRestrictionList.Add(jobTemplateUserGroupRestriction);
                }
            }

            foreach (var userGroupRestriction in userGroupRestrictions.Values)
            {
                jobTemplate.UserGroupRestrictionList.Remove(userGroupRestriction);
            }

            try
            {
                // Update stores the changed template, and the tree is refreshed so a renamed
                // template shows its new name.
                Document.Connection.JobTemplates.Update(jobTemplate);
                TreeView.RefreshTree();
            }
            catch (System.Exception ex)
            {
                if (!ex.HandleException(Document, ProductInfo.CurrentProductName, (exception, result, action, title) =>
                {
                    if (action == Response.ShowMessageBox)
                    {
                        if (ex is UniqueConstraintViolatedException)
                        {
                            TaskDialog.Show(this, Properties.Resources.ErrJobTemplateNameAlreadyExists, title, TaskDialogButtons.Ok, TaskDialogIcons.None);
                        }
                        else
                        {
                            TaskDialog.Show(this,
                                string.Format(Properties.Resources.ErrUnableToUpdateJobTemplate, ex.Message),
                                title, TaskDialogButtons.Ok, TaskDialogIcons.None);
                        }

                        // When the error has been shown, the template name is set back to the
                        // value captured before editing.
                        SelectedJobTemplate.Name = originalJobTemplateName;
                        return true;
                    }

                    return false;
                }))
                {
                    throw;
                }
            } // try
        } // btnEdit_Click()

        /// <summary>
        /// Deletes only after the user confirms with OK. Cancel or no template selection leaves
        /// everything unchanged.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (SelectedJobTemplate != null)
            {
                DialogResult result = MessageBox.Show(Properties.Resources.templateDeleteQuestion,
                    Properties.Resources.templeteDeleteTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

                if (DialogResult.OK == result)
                {
                    Document.Connection.JobTemplates.Remove(SelectedJobTemplate);
                    TreeView.RefreshTree();
                }
            }
        }

        /// <summary>
        /// Opens the user-group security form modally; the menu item handler below does the same.
        /// </summary>
        private void btnAssign_Click(object sender, EventArgs e)
        {
            var form = new UserGroupSecurityConfigurationForm(Document);
            form.ShowDialog();
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            Application.ShowHelp(Properties.Resources.help_JobManagerAdminPage);
        }

        private void miJobTemplateSecurity_Click(object sender, EventArgs e)
        {
            var form = new UserGroupSecurityConfigurationForm(Document);
            form.ShowDialog();
        }
        #endregion Event Handler

        #region Overrides

        /// <summary>
        /// Whether the page is offered follows SupportsJobs. IsJobEnabled only controls the warning
        /// box shown on first activation.
        /// </summary>
        public override bool IsPlugInAvailable
        {
            get { return Document.Connection.SupportsJobs; }
        }
        /// <summary>
        /// Disposes the designer container, which owns toolTip1, then the base page.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            
            base.Dispose(disposing);
        }
        #endregion Overrides

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer-created controls. The four menu item fields are not created here but in
        /// InitializeContextMenu.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.Button btnCreate;
        private Autodesk.Map.IM.Forms.SqlTreeView.SqlTreeView sqlTreeView;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.ToolStripMenuItem miCreate;
        private System.Windows.Forms.ToolStripMenuItem miEdit;
        private System.Windows.Forms.ToolStripMenuItem miDelete;
        private System.Windows.Forms.ToolStripMenuItem miJobTemplateSecurity;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.GroupBox gbxDocumentNotJobEnabledWarning;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.PictureBox pbWarning;
        private System.Windows.Forms.Label lblWarning;
        private Autodesk.Map.IM.Forms.UserControls.LineLabel lineLabel1;
        private Autodesk.Map.IM.TopologyJobsChecker.TopologyJobsCheckerAdminPage topologyJobsCheckerAdminPage1;
        private System.Windows.Forms.Button btnAssign;
        private System.Windows.Forms.ToolTip toolTip1;

        /// <summary>
        /// Lays out three table rows: the not-job-enabled warning, then a panel with the tree and
        /// buttons, then the topology checker page. The tree's default context menu is turned off,
        /// and the page supplies its own items in onTreeViewContextMenu.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JobManagerAdminPage));
            this.btnHelp = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnCreate = new System.Windows.Forms.Button();
            this.sqlTreeView = new Autodesk.Map.IM.Forms.SqlTreeView.SqlTreeView();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.gbxDocumentNotJobEnabledWarning = new System.Windows.Forms.GroupBox();
            this.lblWarning = new System.Windows.Forms.Label();
            this.pbWarning = new System.Windows.Forms.PictureBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnAssign = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.lineLabel1 = new Autodesk.Map.IM.Forms.UserControls.LineLabel();
            this.topologyJobsCheckerAdminPage1 = new Autodesk.Map.IM.TopologyJobsChecker.TopologyJobsCheckerAdminPage();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.gbxDocumentNotJobEnabledWarning.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbWarning)).BeginInit();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnEdit
            // 
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnCreate
            // 
            resources.ApplyResources(this.btnCreate, "btnCreate");
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.UseVisualStyleBackColor = true;
            this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
            // 
            // sqlTreeView
            // 
            resources.ApplyResources(this.sqlTreeView, "sqlTreeView");
            this.sqlTreeView.Application = null;
            this.sqlTreeView.CheckParentsChildren = true;
            this.sqlTreeView.Connection = null;
            this.sqlTreeView.Document = null;
            this.sqlTreeView.HideSelection = false;
            this.sqlTreeView.Name = "sqlTreeView";
            this.sqlTreeView.ReloadMetaTablesBeforeRefresh = false;
            this.sqlTreeView.SelectedGroup = null;
            this.sqlTreeView.SelectedTreeItem = null;
            this.sqlTreeView.ShowDefaultContextMenu = false;
            this.sqlTreeView.ShowDefaultSearchMenu = true;
            this.sqlTreeView.ShowWhereClauses = false;
            this.sqlTreeView.UserRelevant = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.gbxDocumentNotJobEnabledWarning, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.topologyJobsCheckerAdminPage1, 0, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // gbxDocumentNotJobEnabledWarning
            // 
            this.gbxDocumentNotJobEnabledWarning.Controls.Add(this.lblWarning);
            this.gbxDocumentNotJobEnabledWarning.Controls.Add(this.pbWarning);
            resources.ApplyResources(this.gbxDocumentNotJobEnabledWarning, "gbxDocumentNotJobEnabledWarning");
            this.gbxDocumentNotJobEnabledWarning.Name = "gbxDocumentNotJobEnabledWarning";
            this.gbxDocumentNotJobEnabledWarning.TabStop = false;
            // 
            // lblWarning
            // 
            resources.ApplyResources(this.lblWarning, "lblWarning");
            this.lblWarning.Name = "lblWarning";
            // 
            // pbWarning
            // 
            resources.ApplyResources(this.pbWarning, "pbWarning");
            this.pbWarning.Name = "pbWarning";
            this.pbWarning.TabStop = false;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnAssign);
            this.panel2.Controls.Add(this.label2);
            this.panel2.Controls.Add(this.lineLabel1);
            this.panel2.Controls.Add(this.btnHelp);
            this.panel2.Controls.Add(this.sqlTreeView);
            this.panel2.Controls.Add(this.btnCreate);
            this.panel2.Controls.Add(this.btnEdit);
            this.panel2.Controls.Add(this.btnDelete);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // btnAssign
            // 
            resources.ApplyResources(this.btnAssign, "btnAssign");
            this.btnAssign.Name = "btnAssign";
            this.toolTip1.SetToolTip(this.btnAssign, resources.GetString("btnAssign.ToolTip"));
            this.btnAssign.UseVisualStyleBackColor = true;
            this.btnAssign.Click += new System.EventHandler(this.btnAssign_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // lineLabel1
            // 
            resources.ApplyResources(this.lineLabel1, "lineLabel1");
            this.lineLabel1.LineColor = System.Drawing.SystemColors.ControlLight;
            this.lineLabel1.LineWidth = 1F;
            this.lineLabel1.Name = "lineLabel1";
            this.lineLabel1.Orientation = Autodesk.Map.IM.Forms.UserControls.LineLabel.LineOrientation.Horizontal;
            this.lineLabel1.TextColor = System.Drawing.SystemColors.ControlText;
            // 
            // topologyJobsCheckerAdminPage1
            // 
            resources.ApplyResources(this.topologyJobsCheckerAdminPage1, "topologyJobsCheckerAdminPage1");
            this.topologyJobsCheckerAdminPage1.Name = "topologyJobsCheckerAdminPage1";
            // 
            // JobManagerAdminPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "JobManagerAdminPage";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.gbxDocumentNotJobEnabledWarning.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbWarning)).EndInit();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion Windows Form Designer generated code
    }
}
