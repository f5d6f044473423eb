/*
 * Shows a category tree next to an editor for the selected category and a node-types panel.
 * Selecting a tree item shows both panels and gives the same category to the editor and the
 * node-types control. A save prompt runs when the edited category has unsaved changes and the user
 * selects another item, starts a drag, or the main form hides or closes. Answering Yes calls
 * Update and raises OnCategoryUpdated; answering No calls Reset. Assigning MainForm wires up the
 * child controls and the form's events, and OnLoad hooks node-type changes so the node-types panel
 * reloads.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Explorer;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;

namespace Autodesk.Map.IM.Explorer.Administrator
{
    /// <summary>
    /// Summary description for CategoriesControl.
    /// </summary>
    public class CategoriesControl : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Splitter splitterVer;
        private TreeCategoryControl treeCategory;
        private System.ComponentModel.Container components = null;
        private NodeTypesControl nodeTypesControl;
        private System.Windows.Forms.Panel pnlNodeTypes;
        private System.Windows.Forms.Splitter splitterHor;

        /// <summary>
        /// Set only through the MainForm property, which moves the VisibleChanged and Closing
        /// subscriptions along with it.
        /// </summary>
        private MainForm parentForm = null;
        private System.Windows.Forms.GroupBox gbxCategory;
        private System.Windows.Forms.Panel pnlCategory;
        private System.Windows.Forms.Panel pnlButtons;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.Button btnSave;
        private TreeCategoriesControl treeCategories;

        /// <summary>
        /// Raised after each successful Update of the edited category: from the save button, from
        /// AskForSave, and from the prompt before a drag.
        /// </summary>
        public Data.Explorer.Events.CategoryEventHandler OnCategoryUpdated;
        public CategoriesControl()
        {
            // This call is required by the Windows.Forms Designer.
            this.InitializeComponent();
        }

        /// <summary>
        /// Prompts only when the editor holds a modified category. Yes saves and notifies, and No
        /// discards the edits with Reset. refreshTree reloads the category tree after a successful
        /// save; the closing and before-select paths pass false, and the hide path passes true.
        /// </summary>
        internal void AskForSave(bool refreshTree)
        {
            if (treeCategory.Category != null &&
            treeCategory.Category.IsModified)
            {
                // Stays true while the prompt and the save run, and is lowered again at the end of
                // this block.
                treeCategories.NotRefresh = true;
                // Switches the main form to the categories tab before the prompt appears.
                parentForm.tabControl1.SelectTab(parentForm.tpCategories);
                // Only Yes and No are offered, so the caller's hide, close or selection goes ahead
                // whatever the answer.
                System.Windows.Forms.DialogResult dr = System.Windows.Forms.MessageBox.Show(
                   string.Format(Autodesk.Map.IM.Explorer.Properties.Resources.SaveYourChangesInTheCategory, treeCategory.Category.Name),
                   Autodesk.Map.IM.Explorer.Properties.Resources.Warning, System.Windows.Forms.MessageBoxButtons.YesNo,
                   System.Windows.Forms.MessageBoxIcon.Warning);

                if (dr == System.Windows.Forms.DialogResult.Yes)
                {
                    try
                    {
                        treeCategory.Category.Update();
                        Data.Explorer.Events.CategoryEventArgs eventArgs =
                             new Data.Explorer.Events.CategoryEventArgs(treeCategory.Category);
                        if (OnCategoryUpdated != null)
                            OnCategoryUpdated(this, eventArgs);

                        if (refreshTree)
                        {
                            treeCategories.RefreshTree();
                        }
                    }
                    catch (IMException ex)
                    {
                        // A ValueTooLargeException gets a fixed precision message, and any other
                        // IMException shows its own text. After a failed save the edits are kept,
                        // not reset.
                        if (ex is Exception.DbException.ValueTooLargeException)
                            System.Windows.Forms.MessageBox.Show(Autodesk.Map.IM.Explorer.Properties.Resources.ValLargerThanPrecision,
                                Autodesk.Map.IM.Explorer.Properties.Resources.Error, System.Windows.Forms.MessageBoxButtons.OK, 
                                System.Windows.Forms.MessageBoxIcon.Error);
                        else
                            System.Windows.Forms.MessageBox.Show(ex.Message, Autodesk.Map.IM.Explorer.Properties.Resources.Error,
                                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    }
                }
                else
                    treeCategory.Category.Reset();

                // Reassigns the editor's category to itself after the save attempt or the reset,
                // which runs it through the editor's setter again.
                treeCategory.Category = treeCategory.Category;
                treeCategories.NotRefresh = false;
            }
        }

        #region Properties

        /// <summary>
        /// Parent application
        /// </summary>
        public MainForm MainForm
        {
            // Unhooks the old form before hooking the new one, so assigning the same form twice
            // leaves one handler of each kind. It then passes the form to both child controls and
            // the explorer to the tree, and refreshes the tree only when an explorer exists.
            set
            {
                if (parentForm != null)
                {
                    parentForm.VisibleChanged -= new EventHandler(mainForm_Invisible);
                    parentForm.Closing -= new CancelEventHandler(mainForm_Closing);
                }

                parentForm = value;
                if (parentForm != null)
                {
                    parentForm.VisibleChanged += new EventHandler(mainForm_Invisible);
                    parentForm.Closing += new CancelEventHandler(mainForm_Closing);
                }

                nodeTypesControl.MainForm = this.MainForm;
                treeCategory.MainForm = this.MainForm;

                treeCategories.Explorer = this.Explorer;

                if (this.Explorer != null)
                    treeCategories.RefreshTree();
            }
            get { return parentForm; }
        }

        /// <summary>
        /// Parent explorer
        /// </summary>
        public TreeExplorer Explorer
        {
            get {
                // Null while no main form is assigned, which also makes the MainForm setter skip
                // the tree refresh.
                return MainForm != null ? MainForm.Explorer : null;
            }
        }

        public Document Document
        {
            get
            {
                if (MainForm != null)
                    return MainForm.Document;
                else
                    return null;
            }
        }

        public TreeCategory SelectedCategory
        {
            // Reading uses only the tree's selection. Setting a value pushes the same category to
            // both the tree and the node-types panel.
            get { return treeCategories.SelectedCategory; }
            set
            {
                treeCategories.SelectedCategory = value;
                nodeTypesControl.SelectedCategory = value;
            }
        }
        #endregion

        #region General Events

        protected override void OnLoad(EventArgs e)
        {
            // Node-type Added and Removed are hooked only if MainForm was assigned before the
            // control loads.
            if (MainForm != null)
            {
                this.MainForm.Explorer.NodeTypes.Added +=
                    new EventHandler<Data.Explorer.Events.NodeTypeEventArgs>(NodeTypesUpdated);
                this.MainForm.Explorer.NodeTypes.Removed +=
                    new EventHandler<Data.Explorer.Events.NodeTypeEventArgs>(NodeTypesUpdated);
            }

            base.OnLoad(e);
        }

        /// <summary>
        /// Works like AskForSave but also offers Cancel. Cancel leaves the edits and the editor
        /// untouched. A successful save here always refreshes the tree.
        /// </summary>
        private void TreeNode_BeforeDrag()
        {
            if (treeCategory.Category != null && treeCategory.Category.IsModified)
            {
                treeCategories.NotRefresh = true;

                // The prompt is built by appending the category name and a question mark to the
                // resource text.
                System.Windows.Forms.DialogResult dr = System.Windows.Forms.MessageBox.Show(
                   Autodesk.Map.IM.Explorer.Properties.Resources.CategoryQueryBeforeDrag +
                    treeCategory.Category.Name + "?", "Warning",
                   System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Warning);

                if (dr == System.Windows.Forms.DialogResult.Yes)
                {
                    try
                    {
                        treeCategory.Category.Update();
                        Data.Explorer.Events.CategoryEventArgs eventArgs =
                            new Data.Explorer.Events.CategoryEventArgs(treeCategory.Category);
                        if (OnCategoryUpdated != null)
                            OnCategoryUpdated(this, eventArgs);

                        treeCategories.RefreshTree();

                    }
                    catch (IMException ex)
                    {
                        if (ex is Exception.DbException.ValueTooLargeException)
                            System.Windows.Forms.MessageBox.Show(Autodesk.Map.IM.Explorer.Properties.Resources.ValLargerThanPrecision,
                                Autodesk.Map.IM.Explorer.Properties.Resources.Error, System.Windows.Forms.MessageBoxButtons.OK,
                                System.Windows.Forms.MessageBoxIcon.Error);
                        else
                            System.Windows.Forms.MessageBox.Show(ex.Message, Autodesk.Map.IM.Explorer.Properties.Resources.Error,
                                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    }

                    // Runs after the save attempt, whether it succeeded or failed.
                    treeCategory.Category = treeCategory.Category;
                }
                else if (dr == System.Windows.Forms.DialogResult.No)
                {
                    // No discards the edits and reassigns the category, as AskForSave does.
                    treeCategory.Category.Reset();
                    treeCategory.Category = treeCategory.Category;
                }
                treeCategories.NotRefresh = false;
            }
        }

        private void mainForm_Invisible(object sender, System.EventArgs e)
        {
            // VisibleChanged fires on both show and hide, and only the hide case prompts. Here a
            // successful save also refreshes the tree.
            if (Visible) return;

            AskForSave(true);
        }

        private void mainForm_Closing(object sender, CancelEventArgs e)
        {
            // Detaches the visibility handler first, so a hide that follows the close does not run
            // AskForSave again. The close itself is never cancelled.
            parentForm.VisibleChanged -= new EventHandler(mainForm_Invisible);
            AskForSave(false);
        }


        #endregion

        #region CategoriesControl Events
        private void treeCategoriesControl1_AfterSelect(object sender, AfterSelectEventArgs e)
        {
            // Both panels are hidden first and shown again only for a TreeCategory. Any other
            // selection leaves them hidden with their previous category still assigned.
            pnlCategory.Visible = pnlNodeTypes.Visible = false;
            if (e.SelectedObject is TreeCategory)
            {
                pnlCategory.Visible = pnlNodeTypes.Visible = true;
                // The chained assignment gives the node-types panel and the editor the same
                // category instance.
                nodeTypesControl.SelectedCategory =
                    treeCategory.Category = e.SelectedObject as TreeCategory;
            }
        }

        private void treeCategoriesControl1_BeforeSelect(object sender,
            System.ComponentModel.CancelEventArgs e)
        {
            // e.Cancel is never set, so the selection change goes ahead after the prompt.
            AskForSave(false);
        }

        #endregion

        #region Category Events
        /// <summary>
        /// Saves without a prompt. The button sits in pnlCategory, which is shown only while a
        /// TreeCategory is selected. On failure the error is shown and then Reset discards the
        /// edits, unlike AskForSave, which keeps them.
        /// </summary>
        private void btnSave_Click(object sender, System.EventArgs e)
        {
            try
            {
                treeCategory.Category.Update();
                Data.Explorer.Events.CategoryEventArgs eventArgs =
                    new Data.Explorer.Events.CategoryEventArgs(treeCategory.Category);
                if (OnCategoryUpdated != null)
                    OnCategoryUpdated(this, eventArgs);
            }
            catch (IMException ex)
            {
                if (ex is Exception.DbException.ValueTooLargeException)
                    System.Windows.Forms.MessageBox.Show(Autodesk.Map.IM.Explorer.Properties.Resources.ValLargerThanPrecision,
                        Autodesk.Map.IM.Explorer.Properties.Resources.Error, System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Error);
                else
                    System.Windows.Forms.MessageBox.Show(ex.Message, Autodesk.Map.IM.Explorer.Properties.Resources.Error,
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);

                treeCategory.Category.Reset();
            }

            treeCategory.Category = treeCategory.Category;
        }

        private void btnReset_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Discards any unsaved edits to the category.
                treeCategory.Category.Reset();
            }
            catch (IMException ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, Autodesk.Map.IM.Explorer.Properties.Resources.Error,
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);

            }
            // Runs even when Reset threw an IMException, so the editor is reassigned in either
            // case.
            treeCategory.Category = treeCategory.Category;
        }

        #endregion

        #region nodeTypesControl Events

        private void NodeTypesUpdated(object sender, Data.Explorer.Events.NodeTypeEventArgs e)
        {
            // Reloads the node-types panel with the category currently selected in the tree
            // whenever the explorer adds or removes a node type.
            nodeTypesControl.SelectedCategory = SelectedCategory;
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer's components container is disposed here. The base class disposes
            // the child controls held in Controls.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CategoriesControl));
            this.splitterVer = new System.Windows.Forms.Splitter();
            this.splitterHor = new System.Windows.Forms.Splitter();
            this.pnlNodeTypes = new System.Windows.Forms.Panel();
            this.nodeTypesControl = new NodeTypesControl();
            this.gbxCategory = new System.Windows.Forms.GroupBox();
            this.treeCategory = new TreeCategoryControl();
            this.pnlCategory = new System.Windows.Forms.Panel();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.treeCategories = new TreeCategoriesControl();
            this.pnlNodeTypes.SuspendLayout();
            this.gbxCategory.SuspendLayout();
            this.pnlCategory.SuspendLayout();
            this.pnlButtons.SuspendLayout();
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
            // pnlNodeTypes
            // 
            this.pnlNodeTypes.Controls.Add(this.nodeTypesControl);
            resources.ApplyResources(this.pnlNodeTypes, "pnlNodeTypes");
            this.pnlNodeTypes.Name = "pnlNodeTypes";
            // 
            // nodeTypesControl
            // 
            resources.ApplyResources(this.nodeTypesControl, "nodeTypesControl");
            this.nodeTypesControl.MainForm = null;
            this.nodeTypesControl.Name = "nodeTypesControl";
            this.nodeTypesControl.SelectedCategory = null;
            this.nodeTypesControl.SelectedStatement = null;
            // 
            // gbxCategory
            // 
            resources.ApplyResources(this.gbxCategory, "gbxCategory");
            this.gbxCategory.Controls.Add(this.treeCategory);
            this.gbxCategory.Name = "gbxCategory";
            this.gbxCategory.TabStop = false;
            // 
            // treeCategory
            // 
            this.treeCategory.Category = null;
            resources.ApplyResources(this.treeCategory, "treeCategory");
            this.treeCategory.MainForm = null;
            this.treeCategory.Name = "treeCategory";
            // 
            // pnlCategory
            // 
            this.pnlCategory.Controls.Add(this.pnlButtons);
            this.pnlCategory.Controls.Add(this.gbxCategory);
            resources.ApplyResources(this.pnlCategory, "pnlCategory");
            this.pnlCategory.Name = "pnlCategory";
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
            // treeCategories
            // 
            resources.ApplyResources(this.treeCategories, "treeCategories");
            this.treeCategories.Explorer = null;
            this.treeCategories.Name = "treeCategories";
            this.treeCategories.SelectedCategory = null;
            this.treeCategories.AfterSelect += new Autodesk.Map.IM.Explorer.Administrator.AfterSelectEventHandler(this.treeCategoriesControl1_AfterSelect);
            this.treeCategories.BeforeDrag += new Autodesk.Map.IM.Explorer.Administrator.TreeCategoriesControl.BeforeDragEventHandler(this.TreeNode_BeforeDrag);
            this.treeCategories.BeforeSelect += new Autodesk.Map.IM.Explorer.Administrator.BeforeSelectEventHandler(this.treeCategoriesControl1_BeforeSelect);
            // 
            // CategoriesControl
            // 
            this.Controls.Add(this.splitterHor);
            this.Controls.Add(this.pnlNodeTypes);
            this.Controls.Add(this.pnlCategory);
            this.Controls.Add(this.splitterVer);
            this.Controls.Add(this.treeCategories);
            this.Name = "CategoriesControl";
            resources.ApplyResources(this, "$this");
            this.pnlNodeTypes.ResumeLayout(false);
            this.gbxCategory.ResumeLayout(false);
            this.pnlCategory.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
