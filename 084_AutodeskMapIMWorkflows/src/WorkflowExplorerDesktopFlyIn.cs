/*
 * Shows the connection's workflows in a tree and runs the chosen one through a WorkflowExecuter,
 * started either from its own tree (button, double-click, context menu) or from the document
 * explorer (menu item, double-click). Setup happens in stages: the constructor wires its own menu
 * item and Load/Unload, InitMenus adds the shared explorer menu item, and InitComplete binds the
 * Document, creates the executer and loads the tree. Execution needs InitComplete to have run
 * first, because that is where mWorkflowExecuter is created. Loading registers the TBEXECUTE
 * command and a document-update listener, and Unloading removes both. When a workflow shows user
 * controls, the user panel replaces the tree panel, and the previously active switch flyin is
 * remembered so it can be restored. The IWorkflowExplorerFlyIn members forward to that panel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.CommandRegistry.API;
using Autodesk.Map.IM.Data.Explorer;
using WorkflowResources = Autodesk.Map.IM.Workflows.Properties.Resources;
using MenuItem = Autodesk.Map.IM.Forms.MenuItem;
using Document = Autodesk.Map.IM.Forms.Document;
using Menu = Autodesk.Map.IM.Forms.Menu;

namespace Autodesk.Map.IM.Workflows
{
    public partial class WorkflowExplorerDesktopFlyIn: DocumentFlyIn, IWorkflowExplorerFlyIn
    {
        /// <summary>
        /// Shared item taken from the DocumentPlugIn in InitMenus; it stays null when no plug-in
        /// instance exists for the document.
        /// </summary>
        private MenuItem DocumentExplorerExecuteWorkflowMenuItem = null;

        /// <summary>
        /// Item inserted into this tree's context menu in place of the shared execute entry, so a
        /// click runs against this flyin's own selection; its Visible and Enabled are copied on
        /// each popup.
        /// </summary>
        private readonly ToolStripMenuItem WorkflowExplorerExecuteWorkflowMenuItem = new ToolStripMenuItem(WorkflowResources.ExecuteWorkflow);

        /// <summary>
        /// Created in InitComplete and used by both ExecuteSelectedWorkflow and
        /// ExecuteWorkflowCommand.
        /// </summary>
        private WorkflowExecuter mWorkflowExecuter ;

        /// <summary>
        /// Switch flyin that was active before showing the user panel forced this flyin open; null
        /// means there is nothing to restore when the panel hides again.
        /// </summary>
        private FlyIn activeSwitchFlyinBeforeExecute ;

        /// <summary>
        /// Set while pnlWorkflowUserControls_VisibleChanged runs, so that visibility and mode
        /// changes made inside it cannot re-enter the handler.
        /// </summary>
        private bool inVisibleChangingLock;

        public WorkflowExplorerDesktopFlyIn()
        {
            InitializeComponent();

            // Both panels fill the same area and only one is visible at a time; the tree comes
            // first.
            pnlWorkflowTree.Dock = DockStyle.Fill;
            pnlWorkflowUserControls.Dock = DockStyle.Fill;

            // Because the user panel starts hidden, its VisibleChanged event signals that a
            // workflow is now showing controls.
            pnlWorkflowUserControls.Visible = false;

            WorkflowExplorerExecuteWorkflowMenuItem.Click += WorkflowExplorerExecuteWorkflowMenuItem_Click;
            // Load and Unload are paired so the command registration and the update listener are
            // removed once for each time they were added.
            this.Load += Loading;
            this.Unload += Unloading;
        }

        public override DocumentFlyInCategory Category()
        {
            return DocumentFlyInCategory.Switch;
        }

        public override string PictureFile()
        {
            return "WorkflowExplorer";
        }

        /// <summary>
        /// The button is themed separately after the general helper, with a null guard in case this
        /// runs before the button exists.
        /// </summary>
        protected override void RefreshForTheme()
        {
            AcMapThemeUtilMgd.AcMapThemeHelper.RefreshForTheme(this);

            if (null != ButtonExecuteWorkflow)
            {
                ButtonExecuteWorkflow.SetThemeColor();
            }
        }

        /// <summary>
        /// Adds the plug-in's shared execute item to the menu keyed by the Workflow type's full
        /// name, the same key GetSelectedWorkflow checks in node types. If no plug-in instance
        /// exists, nothing is added.
        /// </summary>
        private void WorkflowExplorerDesktopFlyIn_InitMenus(object sender, MenusEventArgs e)
        {
            DocumentPlugIn plugIn = DocumentPlugIn.GetInstance(Document);
            if (plugIn == null)
            {
                return;
            }
            DocumentExplorerExecuteWorkflowMenuItem = plugIn.DocumentExplorerExecuteWorkflowMenuItem;

            Menu menu = e.Menus.Item(typeof(Workflow).FullName);
            menu.MenuItems.Add(DocumentExplorerExecuteWorkflowMenuItem, WorkflowResources.ExecuteWorkflow);
            DocumentExplorerExecuteWorkflowMenuItem.Click += DocumentExplorerExecuteWorkflowMenuItem_Click;
        }

        /// <summary>
        /// All depended PlugIns have to be loaded
        /// </summary>
        private void WorkflowExplorerDesktopFlyIn_FlyInInitComplete(object sender, EventArgs e)
        {
            // The flyin starts hidden; ShowFlyIn makes it visible only when a workflow's user
            // panel appears.
            this.AllwaysOnTop = true;
            this.Fill = true;
            this.FlyInMode = FlyInMode.Hidden;
        }

        /// <summary>
        /// All load routines needed for this FlyIn have to be done
        /// </summary>
        private void WorkflowExplorerDesktopFlyIn_InitComplete(object sender, EventArgs e)
        {
            // Document must be assigned to the panel and the tree before the tree is refreshed and
            // before the executer is built from it.
            pnlWorkflowUserControls.Document = Document;

            SqlTreeViewWorkflows.Document = Document;
            mWorkflowExecuter = new WorkflowExecuter(Document);
            this.Text = WorkflowResources.WorkflowFormsTitle;

            // Double-clicks in the document explorer run the document's selected item, not this
            // tree's selection.
            Document.TreeItemDoubleClick += DocumentSqlTreeView_MouseDoubleClick;

            //Use a TreeDefinition that shows only the Worklow menu node
            TreeDefinition treeDefinition = Document.Connection.TreeExplorer.Definitions[710L];
            if (treeDefinition != null)
            {
                SqlTreeViewWorkflows.Definitions.Add(treeDefinition);
            }

            RefreshTree();

            // Starts the button from the current selection; afterwards
            // SqlTreeViewWorkflows_AfterSelect keeps it up to date.
            ButtonExecuteWorkflow.Enabled = IsWorkflowExecutable(GetSelectedWorkflow(true));
        }

        /// <summary>
        /// Swaps between the tree and the user panel. When the panel appears while the flyin is
        /// hidden, the active switch flyin (say A) is saved and the flyin is shown. When the panel
        /// later hides, the flyin is hidden again and A is reactivated and cleared. If the flyin
        /// was already showing, nothing is saved, so on hiding it only the tree comes back. The
        /// handler changes FlyInMode and visibility itself, which can raise this event again; the
        /// lock makes those nested calls return.
        /// </summary>
        private void pnlWorkflowUserControls_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.inVisibleChangingLock)
                {
                    return;
                }
                this.inVisibleChangingLock = true;
                try
                {
                    System.Windows.Forms.Control panel = (System.Windows.Forms.Control)sender;
                    if (panel.Visible)
                    {
                        if (this.pnlWorkflowTree.Visible)
                        {
                            this.pnlWorkflowTree.Visible = false;

                            if (this.FlyInMode == FlyInMode.Hidden)
                            {
                                this.activeSwitchFlyinBeforeExecute = this.Document.Desktop.ActiveSwitchFlyIn;
                                this.ShowFlyIn();
                            }
                        }
                    }
                    else
                    {
                        if (!this.pnlWorkflowTree.Visible)
                        {
                            this.pnlWorkflowTree.Visible = true;

                            if (null != this.activeSwitchFlyinBeforeExecute)
                            {
                                this.HideFlyIn();
                                this.Document.Desktop.ActiveSwitchFlyIn = this.activeSwitchFlyinBeforeExecute;

                                this.activeSwitchFlyinBeforeExecute = null;
                            }
                        }
                    }
                }
                finally
                {
                    this.inVisibleChangingLock = false;
                }
            }
            catch (System.Exception ex)
            {
                // Errors are shown in a dialog rather than passed back into the visibility change
                // that raised the event.
                ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
            }
        }

        /// <summary>
        /// Subscribed in Loading; RefreshTree moves the work to the UI thread if this event arrives
        /// on another thread.
        /// </summary>
        private void Documents_Updated(object sender, DocumentEventArgs e)
        {
            RefreshTree();
        }

        /// <summary>
        /// An executable workflow gets the document's own menu for that node; any other node gets
        /// only a Refresh entry. The owner type falls back to Caption when Name is empty.
        /// </summary>
        private void SqlTreeView_ContextMenuPopUp(object sender, Autodesk.Map.IM.Forms.SqlTreeView.ContextMenuEventArgs e)
        {
            Workflow workflow = GetSelectedWorkflow(true);
            if (IsWorkflowExecutable(workflow))
            {
                TreeItem treeItem = SqlTreeViewWorkflows.SelectedTreeItem;
                string ownerType = treeItem.Name;
                if (string.IsNullOrEmpty(ownerType))
                {
                    ownerType = treeItem.Caption;
                }
                //Contains all other default function of the workflow menu node
                ContextMenuStrip contextMenuStrip = this.Document.Desktop.GetMenu(ownerType, treeItem.NodeTypesAsStringArray);
                
                // The items are first copied to an array, because adding a ToolStripItem to
                // another strip removes it from its current owner, which would change the
                // collection being enumerated.
                ToolStripItem[] sharedItems = new ToolStripItem[contextMenuStrip.Items.Count];
                contextMenuStrip.Items.CopyTo(sharedItems, 0);
                foreach (ToolStripItem menuItem in sharedItems)
                {
                    if (string.Equals(menuItem.Text, WorkflowResources.ExecuteWorkflow, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // The shared execute entry is swapped for this flyin's own item, which
                        // takes over the shared entry's availability and enabled state.
                        e.ContextMenuStrip.Items.Add(WorkflowExplorerExecuteWorkflowMenuItem);
                        WorkflowExplorerExecuteWorkflowMenuItem.Visible = menuItem.Available;
                        WorkflowExplorerExecuteWorkflowMenuItem.Enabled = menuItem.Enabled;
                    }
                    else
                    {
                        e.ContextMenuStrip.Items.Add(menuItem);
                    }
                }
            }
            else
            {
                // Gives nodes without a runnable script a way to reload the meta tables.
                e.ContextMenuStrip.Items.Add(WorkflowResources.mnuRefresh, null, new EventHandler(miRefresh_Click));
            }
        }

        /// <summary>
        /// showParentWarning is false here, so double-clicking a node without a script does
        /// nothing.
        /// </summary>
        private void DocumentSqlTreeView_MouseDoubleClick(object sender, System.EventArgs e)
        {
            ExecuteSelectedWorkflow(false, false);
        }
        /// <summary>
        /// The run is posted with BeginInvoke, so it happens after the tree has finished handling
        /// the click and reads the selection at that point.
        /// </summary>
        private void SqlTreeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            //Mantis 4.2-SP2-P3-#258: Click in empty areas of the workflow tree caused a crash. So execute it later.
            BeginInvoke(new Data.Util.GenericDelegate(DoubleClickEvent));
        }
        private void DoubleClickEvent()
        {
            ExecuteSelectedWorkflow(true, false);
        }
        /// <summary>
        /// In admin preview the item only shows a message and runs nothing.
        /// </summary>
        private void DocumentExplorerExecuteWorkflowMenuItem_Click(object sender, MenuItemClickEventArgs e)
        {
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(WorkflowResources.NoRealFunctionForAdminPreview);
                return;
            }
            ExecuteSelectedWorkflow(false, true);
        }

        /// <summary>
        /// Offers executable workflows whose target is Client or All as a name-to-caption choice
        /// list, then looks the typed name up in the connection. Two workflows with the same name
        /// would make Dictionary.Add throw. Empty input or an unknown name writes a message and
        /// returns. A missing ICommandAdapter service throws.
        /// </summary>
        public void ExecuteWorkflowCommand(params object[] args)
        {
            // Get all workflows with the target "Client" and "All"
            Dictionary<string, string> dictWorkflows = new Dictionary<string, string>();
            foreach (Workflow workflow in Document.Connection.Workflows)
            {
                if (workflow.Target == Workflow.ExecutionTarget.Client || workflow.Target == Workflow.ExecutionTarget.All)
                {
                    if (IsWorkflowExecutable(workflow))
                    {
                        dictWorkflows.Add(workflow.Name, workflow.Caption);
                    }
                }
            }

            ICommandAdapter commandAdapter = Document.ApplicationObject.Services.GetService(typeof(ICommandAdapter)) as ICommandAdapter;
            if (commandAdapter == null) throw new InvalidOperationException("No CommandAdapter service found");

            // Get user's input
            string workflowName = commandAdapter.GetCommandParameter(WorkflowResources.EnterWorkflowName, dictWorkflows);
            if (string.IsNullOrEmpty(workflowName))
            {
                commandAdapter.WriteMessage(WorkflowResources.InvalidWorkflowName);
                return;
            }
            Workflow selectedWorkflow = Document.Connection.Workflows[workflowName];
            if (selectedWorkflow == null)
            {
                commandAdapter.WriteMessage(WorkflowResources.InvalidWorkflowName);
                return;
            }
            mWorkflowExecuter.ExecuteWorkflow(selectedWorkflow);
        }

        /// <summary>
        /// Both this item and the button act on this tree and warn when the selection is a parent
        /// node.
        /// </summary>
        private void WorkflowExplorerExecuteWorkflowMenuItem_Click(object sender, EventArgs e)
        {
            this.ExecuteSelectedWorkflow(true, true);
        }

        private void ButtonExecuteWorkflow_Click(object sender, EventArgs e)
        {
            this.ExecuteSelectedWorkflow(true, true);
        }

        /// <summary>
        /// Exceptions from reloading the meta tables go to the exception dialog instead of escaping
        /// the click handler.
        /// </summary>
        private void miRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                Document.Connection.LoadMetaTables(false);
            }
            catch (System.Exception ex)
            {
                ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
            }
        }

        /// <summary>
        /// This test is stricter than the one in InitComplete: the document's execute menu item for
        /// the workflow must also be visible.
        /// </summary>
        private void SqlTreeViewWorkflows_AfterSelect(object sender, TreeViewEventArgs e)
        {
            Workflow workflow = GetSelectedWorkflow(true);
            ButtonExecuteWorkflow.Enabled = IsExecuteMenuVisible(workflow);
        }

        /// <summary>
        /// Returns the first plug-in object of this type in the document, or null if there is none;
        /// a null document throws.
        /// </summary>
        public static WorkflowExplorerDesktopFlyIn GetInstance(Document document)
        {
            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }

            foreach (PlugIn plugIn in document.PlugIns)
            {
                if (plugIn.PlugInObject is WorkflowExplorerDesktopFlyIn)
                {
                    return (WorkflowExplorerDesktopFlyIn)plugIn.PlugInObject;
                }
            }
            // not found
            return null;
        }

        /// <summary>
        /// Registers TBEXECUTE under the document's name so the command line reaches
        /// ExecuteWorkflowCommand. A missing registry service throws before anything else is set
        /// up.
        /// </summary>
        private void Loading(object sender, EventArgs e)
        {
            ICommandRegistry commandRegistry = Document.ApplicationObject.Services.GetService(typeof(ICommandRegistry)) as ICommandRegistry;
            if (commandRegistry == null) throw new InvalidOperationException("No CommandRegistry service found");
            commandRegistry.Register("TBEXECUTE", Document.Name, new CommandExecute(ExecuteWorkflowCommand));

            SysConnection sysConnection = Document.Connection.TBSysConnection;
            if (sysConnection != null && sysConnection.Documents != null)
            {
                sysConnection.Documents.Updated += new DocumentEventHandler(Documents_Updated);
            }

            RefreshForTheme();
            this.Register();
        }

        /// <summary>
        /// Mirrors Loading. Removing with a new delegate instance works because delegates compare
        /// equal by target and method.
        /// </summary>
        private void Unloading(object sender, EventArgs e)
        {
            ICommandRegistry commandRegistry = Document.ApplicationObject.Services.GetService(typeof(ICommandRegistry)) as ICommandRegistry;
            if (commandRegistry == null) throw new InvalidOperationException("No CommandRegistry service found");
            commandRegistry.Unregister("TBEXECUTE", Document.Name);

            SysConnection sysConnection = Document.Connection.TBSysConnection;
            if (sysConnection != null && sysConnection.Documents != null)
            {
                sysConnection.Documents.Updated -= new DocumentEventHandler(Documents_Updated);
            }

            this.Unregister();
        }

        /// <summary>
        /// If called off the UI thread, it re-enters itself synchronously through Invoke and then
        /// returns.
        /// </summary>
        private void RefreshTree()
        {
            if (InvokeRequired)
            {
                Data.Util.GenericDelegate method = new Data.Util.GenericDelegate(this.RefreshTree);
                Invoke(method);
                return;
            }
            SqlTreeViewWorkflows.RefreshTree();
        }

        /// <summary>
        /// Only a hidden flyin is switched to FlyIn mode; any other mode is left alone.
        /// </summary>
        private void ShowFlyIn()
        {
            if (this.FlyInMode == FlyInMode.Hidden)
            {
                this.FlyInMode = FlyInMode.FlyIn;
            }
        }

        /// <summary>
        /// Switches to Hidden only when the flyin is not already hidden.
        /// </summary>
        private void HideFlyIn()
        {
            if (this.FlyInMode != FlyInMode.Hidden)
            {
                this.FlyInMode = FlyInMode.Hidden;
            }
        }

        /// <summary>
        /// A null selection does nothing. A workflow with empty ScriptCode is treated as a parent
        /// node, which returns after an optional warning. Any exception, including a missing
        /// executer, is shown in the dialog.
        /// </summary>
        private void ExecuteSelectedWorkflow(bool ownTreeView, bool showParentWarning)
        {
            //Mantis 4.2-SP2-P1-#230: Possible nullreference exception in old panel
            try
            {
                Workflow workflow = GetSelectedWorkflow(ownTreeView);
                if (workflow != null)
                {
                    if (string.IsNullOrEmpty(workflow.ScriptCode))
                    {
                        if (showParentWarning)
                        {
                            Application.MessageBox(WorkflowResources.ParentNodeWarning, WorkflowResources.MessageBoxTitle);
                        }
                        return;
                    }
                    else
                    {
                        mWorkflowExecuter.ExecuteWorkflow(workflow);
                    }
                }
            }
            catch (System.Exception ex)
            {
                ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
            }
        }

        /// <summary>
        /// ownTreeView picks this tree's selection or the document's; the as-cast gives null for
        /// selections that are not a TreeItem. The node types must include Workflow's full name,
        /// and then the key is parsed invariantly, so "42" looks up workflow 42.
        /// </summary>
        private Workflow GetSelectedWorkflow(bool ownTreeView)
        {
            TreeItem treeItem;
            if (ownTreeView)
            {
                treeItem = SqlTreeViewWorkflows.SelectedTreeItem;
            }
            else
            {
                treeItem = Document.SelectedTreeItem as TreeItem;
            }
            //Mantis #180: NPE, if a Whatever-Drawing is selected in GIS-Explorer-Overview documents were selected
            if(treeItem != null && treeItem.NodeTypes.Contains(typeof(Workflow).FullName))
            {
                long nodeKey = Convert.ToInt64(treeItem.Key, System.Globalization.CultureInfo.InvariantCulture);
                Workflow workflow = Document.Connection.Workflows[nodeKey];
                return workflow;
            }
            return null;
        }

        /// <summary>
        /// Finds the document menu entry for this workflow whose text matches ExecuteWorkflow,
        /// ignoring case, and returns that entry's Visible. If no entry matches, the result is
        /// false.
        /// </summary>
        private bool IsExecuteMenuVisible(Workflow workflow)
        {
            if (!IsWorkflowExecutable(workflow))
            {
                return false;
            }

            Menu menu = Document.GetMenu(workflow.Caption, new string[] { workflow.GetType().FullName });
            foreach (MenuItem item in menu.MenuItems)
            {
                if (string.Equals(item.Text, WorkflowResources.ExecuteWorkflow, StringComparison.CurrentCultureIgnoreCase))
                {
                    return item.Visible;
                }
            }
            return false;
        }

        /// <summary>
        /// A workflow can run only if it exists and has script code; the nodes rejected here are
        /// treated as parents elsewhere.
        /// </summary>
        private static bool IsWorkflowExecutable(Workflow workflow)
        {
            return null != workflow &&
                !string.IsNullOrEmpty(workflow.ScriptCode);
        }

        #region IWorkflowExplorerFlyIn Member

        /// <summary>
        /// After handing the container to the panel, makes this the active switch flyin when it is
        /// not already, so the container can be seen.
        /// </summary>
        void IWorkflowExplorerFlyIn.ShowWorkflowContainer(Forms.IWorkflowContainer container)
        {
            pnlWorkflowUserControls.ShowWorkflowContainer(container);

            if (!object.Equals(this.Document.Desktop.ActiveSwitchFlyIn, this))
            {
                Document.Desktop.ActivateSwitchFlyin(this);
            }
        }

        /// <summary>
        /// Same as the overload above, with the restore flag passed on to the panel.
        /// </summary>
        void IWorkflowExplorerFlyIn.ShowWorkflowContainer(Forms.IWorkflowContainer container, bool restoreOldContainerAfterClose)
        {
            pnlWorkflowUserControls.ShowWorkflowContainer(container, restoreOldContainerAfterClose);

            if (!object.Equals(this.Document.Desktop.ActiveSwitchFlyIn, this))
            {
                Document.Desktop.ActivateSwitchFlyin(this);
            }
        }

        /// <summary>
        /// Unlike ShowWorkflowContainer, the ShowControl overloads only forward to the panel and do
        /// not activate this flyin.
        /// </summary>
        void IWorkflowExplorerFlyIn.ShowControl(System.Windows.Forms.Control control)
        {
            pnlWorkflowUserControls.ShowControl(control);
        }

        void IWorkflowExplorerFlyIn.ShowControl(System.Windows.Forms.Control control, bool restoreOldControlAfterClose)
        {
            pnlWorkflowUserControls.ShowControl(control, restoreOldControlAfterClose);
        }

        void IWorkflowExplorerFlyIn.ShowControl(Autodesk.Map.IM.Forms.Control control)
        {
            pnlWorkflowUserControls.ShowControl(control);
        }

        void IWorkflowExplorerFlyIn.ShowControl(Autodesk.Map.IM.Forms.Control control, bool restoreOldControlAfterClose)
        {
            pnlWorkflowUserControls.ShowControl(control, restoreOldControlAfterClose);
        }

        void IWorkflowExplorerFlyIn.ShowMessage(string message)
        {
            pnlWorkflowUserControls.ShowMessage(message);
        }

        void IWorkflowExplorerFlyIn.ShowMessage(string message, bool restoreOldControlAfterClose)
        {
            pnlWorkflowUserControls.ShowMessage(message, restoreOldControlAfterClose);
        }

        void IWorkflowExplorerFlyIn.HideUserControls()
        {
            pnlWorkflowUserControls.HideUserControls();
        }

        void IWorkflowExplorerFlyIn.HideUserControls(bool hideAlsoOldContainers)
        {
            pnlWorkflowUserControls.HideUserControls(hideAlsoOldContainers);
        }

        void IWorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(Data.Feature feature)
        {
            pnlWorkflowUserControls.RegisterFeatureForLaterDisplay(feature);
        }

        void IWorkflowExplorerFlyIn.ShowRegisteredFeature(bool clearRegisteredFeature)
        {
            pnlWorkflowUserControls.ShowRegisteredFeature(clearRegisteredFeature);
        }

        void IWorkflowExplorerFlyIn.ClearFeatureRegister()
        {
            pnlWorkflowUserControls.ClearFeatureRegister();
        }

        /// <summary>
        /// Refreshes only the user panel, not the workflow tree.
        /// </summary>
        void IWorkflowExplorerFlyIn.Refresh()
        {
            this.pnlWorkflowUserControls.Refresh();
        }

        void IWorkflowExplorerFlyIn.SetWorkflowTitle(string title)
        {
            this.pnlWorkflowUserControls.SetWorkflowTitle(title);
        }

        #endregion
    }
}
