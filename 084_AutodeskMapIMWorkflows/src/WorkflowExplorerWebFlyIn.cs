using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using log4net;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Explorer;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.FlyIns;
using Autodesk.Map.IM.Forms.SqlTreeView;
using Autodesk.Map.IM.Forms.Web;
using Autodesk.Map.IM.Management.Web;
using Autodesk.Map.IM.Workflows.Forms;
using Autodesk.Map.IM.Workflows.Properties;
using DockStyle = System.Windows.Forms.DockStyle;

namespace Autodesk.Map.IM.Workflows
{
    /// <summary>
    /// Flyin control for browsing and executing workflows in the web client.
    /// </summary>
    public class WorkflowExplorerWebFlyIn : DocumentFlyIn, IWorkflowExplorerFlyIn
    {
        private static readonly ILog mLogger = LogManager.GetLogger(typeof(WorkflowExplorerWebFlyIn));

        #region Private Members

        /// <summary>
        /// Stores any controls added to contain panel that should be restore after the container control,
        /// that is added, is closed
        /// </summary>
        private readonly Stack<Control> controlsToBeRestored = new Stack<Control>();

        /// <summary>
        /// Will contain the active Workflow executer.
        /// </summary>
        private WorkflowExecuter mWorkflowExecuter;

        /// <summary>
        /// Maps each feature class to the FIDs registered for later display; the list manipulator
        /// lets one class collect several FIDs.
        /// </summary>
        private readonly MultiHashMap<FeatureClass, long, List<long>> mFeatureRegister;
        public readonly ToolBarButton mShowWorkflowExplorerToolButton = new ToolBarButton();
        public readonly ToolBarButton mShowTBExplorerToolButton = new ToolBarButton();

        /// <summary>
        /// Set when a workflow is started from the feature explorer tree, so that hiding the forms
        /// navigates back to FeatureExplorer.aspx instead of showing the workflow tree.
        /// </summary>
        private bool mFromDocumentExplorer;
        /// <summary>
        /// Set while another document flyin hosts the workflow; EndExternalWorkflowCall clears it
        /// and navigates back to mExternalExplorerWebPageName.
        /// </summary>
        private bool mFromExternalExplorer;

        /// <summary>
        /// Taken from the DocumentPlugIn in InitMenus; IsExecuteMenuVisible reads its Text, so that
        /// method needs InitMenus to have run first.
        /// </summary>
        private MenuItem DocumentExplorerExecuteWorkflowMenuItem;
        private readonly MenuItem WorkflowExplorerExecuteWorkflowMenuItem = new MenuItem();
        private string mExternalExplorerWebPageName;
        private bool mSuppressRefresh;
        #endregion

        public WorkflowExplorerWebFlyIn()
        {
            InitializeComponent();

            // Gives the register list-valued buckets, so that putting a second FID for a class
            // appends instead of replacing.
            mFeatureRegister = new MultiHashMap<FeatureClass, long, List<long>>(ContainerManipulators.ListManipulator<long>.Instance);

            // Indirect mode keeps the button's click from being handled directly in the browser
            // page.
            executeButton.Web.IndirectMode = true;
            // Three parent hops walk from the flyin frame up to the outer page before switching
            // the explorer page.
            mShowTBExplorerToolButton.Web.OnClickCode = "self.parent.parent.parent.location.href='FeatureExplorer.aspx';";
            mShowWorkflowExplorerToolButton.Web.OnClickCode = "self.parent.parent.parent.location.href='WorkflowExplorer.aspx';";
            WorkflowExplorerExecuteWorkflowMenuItem.Click += WorkflowExplorerExecuteWorkflowMenuItem_Click;
            Load += WorkflowExplorerWebFlyIn_Load;
            Unload += WorkflowExplorerWebFlyIn_Unload;
        }

        /// <summary>
        /// Retrieves the instance of the <see cref="WorkflowExplorerWebFlyIn"/> for the given document.
        /// </summary>
        /// <param name="document">The <see cref="Document"/> related to the explorer.</param>
        /// <returns>The corresponding WorkflowExplorerWebFlyIn or null when not found.</returns>
        public static WorkflowExplorerWebFlyIn GetInstance(Document document)
        {
            // Rejects a null document up front; the loop below would otherwise fail on
            // document.PlugIns.
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            // Returns the first matching plug-in, so only one instance per document is expected.
            foreach (PlugIn plugIn in document.PlugIns)
            {
                if (plugIn.PlugIn is WorkflowExplorerWebFlyIn)
                    return (WorkflowExplorerWebFlyIn)plugIn.PlugIn;
            }

            return null;
        }

        #region IWorkflowExplorerFlyIn Members

        private bool FromDocumentExplorer
        {
            get { return mFromDocumentExplorer; }
            set { mFromDocumentExplorer = value; }
        }

        /// <summary>
        /// Preparer for an external workflow that is started from another flyin
        /// (like the FeatureExplorer or UtilityNetworkExplorer). 
        /// This method changes the toolbar and prepares the WorkflowExplorer for the new workflow.
        /// </summary>
        /// <param name="document">
        /// The <see cref="Document"/> for which the WorkflowFlyIn is prepared to show the selected workflow. 
        /// </param>
        public void PrepareForExternalWorkflowCall(Document document)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            // Works on the document's registered instance rather than this object, because the
            // caller may hold a different flyin.
            WorkflowExplorerWebFlyIn explorerFlyIn = GetInstance(document);
            OnlineFlyIn onlineFlyIn = OnlineFlyIn.GetInstance(document);
            if (explorerFlyIn == null)
            {
                mLogger.Error("WorkflowExplorerWebFlyIn not found. Could not register external calling.");
                return;
            }
            if (onlineFlyIn == null)
            {
                mLogger.Error("OnlineFlyIn not found. Could not call the WorkflowExplorer.aspx site.");
                return;
            }

            // Disables the explorer toggle buttons on the online flyin's page while the workflow
            // runs.
            RefreshToolbar(onlineFlyIn.Guid, false);

            StringBuilder sb = new StringBuilder();
            // window.open with an empty URL and the named target 'w' plus the Guid reuses the
            // existing frame of that name, giving a handle to navigate it.
            sb.AppendFormat("var __window{0}__ = window.open('', 'w{0}');", onlineFlyIn.Guid).AppendLine();
            // Only two parent hops here, compared with three in the other overloads, because the
            // online flyin sits at a different frame depth.
            sb.AppendFormat("__window{0}__.parent.parent.location.href = '../appext/WorkflowExplorer.aspx';", onlineFlyIn.Guid).AppendLine();
            document.ApplicationObject.Web.AddJavaScriptCode(sb.ToString());

            // The navigation replaces the page, so the next Refresh is skipped and the redirect is
            // not overwritten.
            explorerFlyIn.SuppressRefresh = true;
            explorerFlyIn.FromDocumentExplorer = true;
        }

        private bool SuppressRefresh
        {
            get { return mSuppressRefresh; }
            set { mSuppressRefresh = value; }
        }

        /// <summary>
        /// Preparer for an external workflow that need a document flyin to connect.
        /// </summary>
        /// <param name="document">The <see cref="Document"/> for which the WorkflowFlyIn is prepared to show the selected workflow.</param>
        /// <param name="docFlyIn">The <see cref="DocumentFlyIn"/> where the WorkflowFlyIn is integrated in</param>
        /// <param name="flyInWebPageName">The web page name of the DocumentFlyIn</param>
        public void PrepareForExternalWorkflowCall(Document document, DocumentFlyIn docFlyIn, string flyInWebPageName)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }
            if (docFlyIn == null)
            {
                throw new ArgumentNullException("docFlyIn");
            }

            // Notifies and removes any shown forms so that the tree panel is visible before the
            // page switches.
            ClearUserControls(true);
            workflowFormsPanel.Visible = false;
            workflowPanel.Visible = true;


            RefreshToolbar(docFlyIn.Guid, false);

            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("var __window{0}__ = window.open('', 'w{0}');", docFlyIn.Guid).AppendLine();
            // Uses the hosting flyin's Guid so the script runs in that flyin's frame.
            sb.AppendFormat("__window{0}__.parent.parent.parent.location.href = '../appext/WorkflowExplorer.aspx';", docFlyIn.Guid).AppendLine();
            document.ApplicationObject.Web.AddJavaScriptCode(sb.ToString());

            SuppressRefresh = true;
            mFromExternalExplorer = true;
            // Remembered so that EndExternalWorkflowCall can navigate back to the calling flyin's
            // page.
            mExternalExplorerWebPageName = flyInWebPageName;

        }

        /// <summary>
        /// This method changes the toolbar and reset the WorkflowExplorer back to default.
        /// </summary>
        public void EndExternalWorkflowCall()
        {
            // Does nothing unless the external overload of PrepareForExternalWorkflowCall started
            // a call.
            if (!mFromExternalExplorer)
                return;

            // The flag is cleared before HideUserControls, because HideUserControls returns early
            // while it is still set.
            mFromExternalExplorer = false;
            SuppressRefresh = true;
            HideUserControls();

            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("var __window{0}__ = window.open('', 'w{0}');", Guid).AppendLine();
            sb.AppendFormat("__window{0}__.parent.parent.parent.location.href = '../appext/{1}';", Guid, mExternalExplorerWebPageName).AppendLine();

            Application.Web.AddJavaScriptCode(sb.ToString());
        }
        #endregion

        #region DocumentPlugIn

        /// <summary>
        /// Will be called when the menus are requested.
        /// </summary>
        /// <param name="sender">The <see cref="DocumentFlyIn"/> that is loaded.</param>
        /// <param name="e">An object containing the menus for the document.</param>
        private void WorkflowExplorerWebFlyIn_InitMenus(object sender, MenusEventArgs e)
        {
            DocumentPlugIn documentPlugIn = DocumentPlugIn.GetInstance(Document);
            if (documentPlugIn == null)
            {
                return;
            }

            // Shares the document plug-in's menu item so the execute entry stays consistent with
            // the document explorer's Workflow menu.
            DocumentExplorerExecuteWorkflowMenuItem = documentPlugIn.DocumentExplorerExecuteWorkflowMenuItem;
            Menu workflowMenu = e.Menus.Item(typeof(Workflow).FullName);
            workflowMenu.MenuItems.Add(DocumentExplorerExecuteWorkflowMenuItem, Resources.ExecuteWorkflow);

            DocumentExplorerExecuteWorkflowMenuItem.Click += DocumentExplorerExecuteWorkflowMenuItem_Click;
        }

        /// <summary>
        /// Will be called when the toolbar is requested.
        /// </summary>
        /// <param name="sender">The <see cref="DocumentFlyIn"/> that is loaded.</param>
        /// <param name="e">An object containing the toolbars for the document.</param>
        private void WorkflowExplorerWebFlyIn_InitToolBars(object sender, ToolBarsEventArgs e)
        {
            // The explorer toggle buttons are added to the refresh-page toolbar; RefreshToolbar
            // later finds this toolbar's frame by the tree button's id.
            ToolBar wfToolBar = e.ToolBars.Item(DocumentToolbarType.RefreshWebPageExternalButton);
            wfToolBar.Buttons.Add(mShowTBExplorerToolButton, "DocumentExplorer", Resources.ButtonShowTopobaseTreeView);
            mShowTBExplorerToolButton.Description = Resources.ButtonShowTopobaseTreeViewDescription;
            wfToolBar.Buttons.Add(mShowWorkflowExplorerToolButton, "WorkflowExplorer", Resources.ButtonShowWorkflowTreeView);
            mShowWorkflowExplorerToolButton.Description = Resources.ButtonShowWorkflowTreeViewDescription;

            // Add it to the menutoolbar
            if (Application.Web.WebViewerType == WebViewerType.SideWebViewer)
            {
                ToolBar mt = e.ToolBars.Item(DocumentToolbarType.MenuToolBar);
                mt.Buttons.Add(mShowTBExplorerToolButton, "DocumentExplorer", Resources.ButtonShowTopobaseTreeView);
                mt.Buttons.Add(mShowWorkflowExplorerToolButton, "WorkflowExplorer", Resources.ButtonShowWorkflowTreeView);
            }
        }

        /// <summary>
        /// Will be called when the flyin is loaded and set up correctly.
        /// </summary>
        /// <param name="sender">The <see cref="DocumentFlyIn"/> that is loaded.</param>
        /// <param name="e">The <see cref="EventArgs"/>.</param>
        private void WebWorkflowFlyIn_InitComplete(object sender, EventArgs e)
        {
            // Created here rather than in the constructor because Document is only available once
            // initialisation is complete.
            mWorkflowExecuter = new WorkflowExecuter(Document);

            Text = Resources.WorkflowFormsTitleWeb;
            workflowLabel.Text = Resources.WorkflowUserPanelTitleDefault;
            workflowTreeView.Document = Document;
            workflowTreeView.Web.Flat = true;
            workflowTreeView.Web.ExecutionMode = WebExecutionMode.Ajax;
            // Loads the workflow tree definition with the fixed id 720; if that definition is
            // missing the tree stays without definitions.
            TreeDefinition treeDefinition = Document.Connection.TreeExplorer.Definitions[720L];
            if (treeDefinition != null)
            {
                workflowTreeView.Definitions.Add(treeDefinition);
            }
            RefreshTree();

            executeButton.Enabled = IsWorkflowExecutable(GetSelectedWorkflow(true));
        }

        #endregion

        #region WebWorkflowFlyIn

        /// <summary>
        /// Will be called when the flyin is loaded.
        /// </summary>
        /// <param name="sender">The <see cref="DocumentFlyIn"/> that is loaded.</param>
        /// <param name="e">The <see cref="EventArgs"/>.</param>
        private void WorkflowExplorerWebFlyIn_Load(object sender, EventArgs e)
        {
            // Register for the MetaTablesLoaded
            Document.Connection.MetaTablesLoaded += Connection_MetaTablesLoaded;

            // Register for the documents updated so that we can refresh our tree
            // with the new icons.
            SysConnection sysConnection = Document.Connection.TBSysConnection;
            if (sysConnection != null)
            {
                if (sysConnection.Documents != null)
                {
                    sysConnection.Documents.Updated += Documents_Updated;
                }
            }
        }

        /// <summary>
        /// Will be called when the flyin is unloaded.
        /// </summary>
        /// <param name="sender">The <see cref="DocumentFlyIn"/> that is loaded.</param>
        /// <param name="e">The <see cref="EventArgs"/>.</param>
        private void WorkflowExplorerWebFlyIn_Unload(object sender, EventArgs e)
        {
            // Unregister for the MetaTablesLoaded
            Document.Connection.MetaTablesLoaded -= Connection_MetaTablesLoaded;

            // Unregister from the documents event
            SysConnection sysConnection = Document.Connection.TBSysConnection;
            if (sysConnection != null)
            {
                if (sysConnection.Documents != null)
                {
                    sysConnection.Documents.Updated -= Documents_Updated;
                }
            }
        }

        /// <summary>
        /// Will be called when the map documents are updated.
        /// </summary>
        private void Documents_Updated(object sender, DocumentEventArgs e)
        {
            RefreshTree();
        }

        /// <summary>
        /// Will be called when the meta connector has loaded new meta tables.
        /// </summary>
        private void Connection_MetaTablesLoaded(object sender, EventArgs e)
        {
            RefreshTree();
        }

        /// <summary>
        /// Event handler for the context menu creation event of the tree view
        /// </summary>
        /// <param name="sender">Event's sender</param>
        /// <param name="e">The e <see cref="ContextMenuCreationEventArgs"/> instance containing the event data.</param>
        private void workflowTreeView_ContextMenuCreation(object sender, ContextMenuCreationEventArgs e)
        {
            TreeItem tItem = workflowTreeView.GetTreeItem(e.Node);
            if (tItem != null && tItem.NodeTypes.Contains(typeof(Workflow).FullName))
            {
                // The tree item's key holds the workflow id as invariant-culture text.
                long workflowCategoryID = Convert.ToInt64(tItem.Key, CultureInfo.InvariantCulture);
                Workflow workflow = Document.Connection.Workflows[workflowCategoryID];

                // Only executable workflows whose execute menu item is visible get the context
                // entry.
                if (workflow != null && IsExecuteMenuVisible(workflow))
                    e.ContextMenu.MenuItems.Add(WorkflowExplorerExecuteWorkflowMenuItem, Resources.ExecuteWorkflow);
            }
        }

        /// <summary>
        /// Event handler for event fired when the selected node has been set.
        /// </summary>
        /// <param name="sender">Event's sender</param>
        /// <param name="e">Nothing</param>
        private void workflowTreeView_SelectedNodeSet(object sender, EventArgs e)
        {
            Workflow workflow = GetSelectedWorkflow(true);
            // The button follows the same visibility rule as the context menu, which is stricter
            // than the executability check used at init.
            executeButton.Enabled = IsExecuteMenuVisible(workflow);
        }

        /// <summary>
        /// Event-handler for the execute menu item in the explorers
        /// context menu.
        /// </summary>
        /// <param name="sender">Event's sender</param>
        /// <param name="e">Event arguments</param>
        private void WorkflowExplorerExecuteWorkflowMenuItem_Click(object sender, MenuItemClickEventArgs e)
        {
            // true selects this flyin's own tree; the document-explorer handler passes false and
            // takes the selection from Document.SelectedTreeItem.
            ExecuteSelectedWorkflow(true, true);
        }

        /// <summary>
        /// Event-handler for the execute menu item in the explorers
        /// context menu.
        /// </summary>
        /// <param name="sender">Event's sender</param>
        /// <param name="e">Event arguments</param>
        private void DocumentExplorerExecuteWorkflowMenuItem_Click(object sender, MenuItemClickEventArgs e)
        {
            ExecuteSelectedWorkflow(false, true);
        }

        /// <summary>
        /// Event-handler for the execute workflow button
        /// </summary>
        /// <param name="sender">Event's sender</param>
        /// <param name="e">Event arguments</param>
        private void ButtonExecute_Click(object sender, EventArgs e)
        {
            ExecuteSelectedWorkflow(true, true);
        }
        #endregion

        #region IWorkflowFlyIn Members

        /// <summary>
        /// Shows the given <see cref="IWorkflowContainer"/> in the user container.
        /// </summary>
        /// <param name="container">The given <see cref="IWorkflowContainer"/>.</param>
        /// <exception cref="ArgumentNullException">An ArgumentNullException is thrown when the passed container is null.</exception>
        public void ShowWorkflowContainer(IWorkflowContainer container)
        {
            ShowWorkflowContainer(container, false);
        }

        /// <summary>
        /// Shows the given <see cref="IWorkflowContainer"/> in the user container.
        /// </summary>
        /// <param name="container">The given <see cref="IWorkflowContainer"/>.</param>
        /// <param name="restoreOldContainerAfterClose">The old container is shown again after the new container get removed
        /// from the flyin.</param>
        /// <exception cref="ArgumentNullException">An ArgumentNullException is thrown when the passed container is null.</exception>
        public void ShowWorkflowContainer(IWorkflowContainer container, bool restoreOldContainerAfterClose)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            // Only web controls can be shown; a container of another kind is reported as an
            // invalid argument.
            Control webControl = container as Control;

            if (webControl == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resources.InvalidControlTypeExceptionMessage,
                                                          typeof(Autodesk.Map.IM.Forms.UserControl).FullName), "container");
            }

            ShowControl(webControl, restoreOldContainerAfterClose);
        }

        /// <summary>
        /// Shows the given control in the user container.
        /// </summary>
        /// <param name="control">The given control.</param>
        /// <exception cref="NotSupportedException">Always thrown, this flyin only supports web controls.</exception>
        public void ShowControl(System.Windows.Forms.Control control)
        {
            ShowControl(control, false);
        }

        /// <summary>
        /// Shows the given control in the user container.
        /// </summary>
        /// <param name="control">The given control.</param>
        /// <param name="restoreOldControlAfterClose">The old container is shown again after the new container get removed
        /// from the flyin.</param>
        /// <exception cref="NotSupportedException">Always thrown, this flyin only supports web controls.</exception>
        public void ShowControl(System.Windows.Forms.Control control, bool restoreOldControlAfterClose)
        {
            // This flyin hosts web forms only, so a Windows Forms control is always rejected.
            throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, Resources.InvalidControlTypeExceptionMessage,
                                                      typeof(Autodesk.Map.IM.Forms.UserControl).FullName));
        }

        /// <summary>
        /// Shows the given control in the user container.
        /// </summary>
        /// <param name="control">The given control.</param>
        public void ShowControl(Control control)
        {
            ShowControl(control, false);
        }

        /// <summary>
        /// Shows the given control in the user container.
        /// </summary>
        /// <param name="control">The given control.</param>
        /// <param name="restoreOldControlAfterClose">The old container is shown again after the new container get removed
        /// from the flyin.</param>
        /// <exception cref="ArgumentNullException">An ArgumentNullException is thrown when the passed control is null.</exception>
        public void ShowControl(Control control, bool restoreOldControlAfterClose)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }

            // Only a single shown control is saved; when the panel is empty or holds more than
            // one, nothing is pushed.
            if (restoreOldControlAfterClose && workflowFormsPanel.Controls.Count == 1)
            {
                controlsToBeRestored.Push(workflowFormsPanel.Controls[0]);
            }

            // When the old control is saved for restoring, it is not notified of removal, because
            // it will be shown again.
            ClearUserControls(!restoreOldControlAfterClose);

            workflowFormsPanel.Controls.Add(control);
            workflowFormsPanel.Visible = true;
            workflowPanel.Visible = false;

            // Toolbar buttons are disabled only for workflows started from this tree; external
            // starts already disabled them on their own page.
            if ((!FromDocumentExplorer) && (!mFromExternalExplorer))
                RefreshToolbar(Guid, false);

            Refresh();
        }

        /// <summary>
        /// Shows the given message in the user container.
        /// </summary>
        /// <param name="message">The given message.</param>
        public void ShowMessage(string message)
        {
            ShowMessage(message, false);
        }

        /// <summary>
        /// Shows the given message in the user container.
        /// </summary>
        /// <param name="message">The given message.</param>
        /// <param name="restoreOldControlAfterClose">The old container is shown again after the new container get removed
        /// from the flyin.</param>
        public void ShowMessage(string message, bool restoreOldControlAfterClose)
        {
            if (message != null)
            {
                // Newlines become HTML line breaks because the label is rendered in the browser.
                message = message.Replace(Environment.NewLine, "<br>");
            }

            Label label = new Label();
            label.Text = message;
            label.TextAlignHorizontal = System.Windows.Forms.HorizontalAlignment.Center;
            // Places the label roughly at the middle of the panel; for example, a height of 408
            // gives a top of 180.
            label.Top = ((workflowFormsPanel.Height - 8) / 2) - 20;
            label.Left = 3;
            label.Width = workflowPanel.Width;
            label.Height = 30;

            ShowControl(label, restoreOldControlAfterClose);
        }

        /// <summary>
        /// Hides all user controls in the user container.
        /// <para>If one or more old containers were registered you see an old container again.</para>
        /// </summary>
        public void HideUserControls()
        {
            HideUserControls(true);
        }

        /// <summary>
        /// Hides all user controls in the user container.
        /// <para>If one or more old containers were registered you see an old container again.</para>
        /// </summary>
        /// <param name="hideAlsoOldContainers">All containers including old containers are hid.</param>
        public void HideUserControls(bool hideAlsoOldContainers)
        {
            // Restores only the most recently saved control; the rest of the stack stays for later
            // calls.
            if (!hideAlsoOldContainers && controlsToBeRestored.Count > 0)
            {
                // The one-argument overload passes false, so the restored control is not pushed
                // back onto the stack.
                ShowControl(controlsToBeRestored.Pop());
                return;
            }
            else
            {
                // Saved controls were not notified when they were hidden, so they are notified
                // here when they are discarded.
                while (controlsToBeRestored.Count > 0)
                {
                    IWorkflowContainer workflowContainer = controlsToBeRestored.Pop() as IWorkflowContainer;
                    if (workflowContainer != null)
                    {
                        workflowContainer.OnRemovingFromContainer();
                    }
                }

                // While an external call is active, the forms stay until EndExternalWorkflowCall;
                // the title is not reset either.
                if (mFromExternalExplorer)
                    return;

                ClearUserControls(true);
                workflowFormsPanel.Visible = false;
                workflowPanel.Visible = true;
                RefreshTree();
                // Opens the registered features in their dialogs and clears the register.
                ShowRegisteredFeature(true);

                RefreshToolbar(Guid, true);

                // Navigates back to the feature explorer, where the workflow was started, instead
                // of refreshing this page.
                if (FromDocumentExplorer)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendFormat("var __window{0}__ = window.open('', 'w{0}');", Guid).AppendLine();
                    string explorerWebPage = string.Format("__window{0}__.parent.parent.parent.location.href = '../appext/FeatureExplorer.aspx';", Guid);

                    if (Application.Web.WebViewerType == WebViewerType.SideWebViewer)
                    {
                        explorerWebPage = string.Format("__window{0}__.parent.parent.parent.location.href = '../appext/FeatureExplorer.aspx';", Guid);
                    }
                    sb.Append(explorerWebPage).AppendLine();
                    Application.Web.AddJavaScriptCode(sb.ToString());
                    // Reset so that the next hide with no document-explorer start shows the
                    // workflow tree again.
                    FromDocumentExplorer = false;
                }
                else
                {
                    Refresh();
                }
            }

            workflowLabel.Text = Resources.WorkflowUserPanelTitleDefault;
        }

        private void ClearUserControls(bool notifyContainerAboutRemove)
        {
            if (notifyContainerAboutRemove)
            {
                foreach (object control in workflowFormsPanel.Controls)
                {
                    IWorkflowContainer workflowContainer = control as IWorkflowContainer;
                    if (workflowContainer != null)
                    {
                        workflowContainer.OnRemovingFromContainer();
                    }
                }
            }

            // Clears after notifying, so the containers can still reach their panel while they are
            // being notified.
            workflowFormsPanel.Controls.Clear();
        }

        /// <summary>
        /// Registers a <see cref="Feature"/> for display control.
        /// <para>The next call of the <see cref="HideUserControls"/> automatically shows the given feature.</para>
        /// </summary>
        /// <param name="feature">The given <see cref="Feature"/>.</param>
        /// <exception cref="ArgumentNullException">An ArgumentNullException is thrown when the passed feature is null.</exception>
        public void RegisterFeatureForLaterDisplay(Feature feature)
        {
            if (feature == null)
            {
                throw new ArgumentNullException("feature");
            }

            // Adds to any FIDs already registered for the same class.
            mFeatureRegister.PutValue(feature.FeatureClass, feature.FID);
        }

        /// <summary>
        /// Shows the registered <see cref="Feature"/>.
        /// </summary>
        /// <param name="clearRegisteredFeature">True, if the registered <see cref="Feature"/> should be removed from the register, otherwise false.</param>
        public void ShowRegisteredFeature(bool clearRegisteredFeature)
        {
            foreach (FeatureClass featureClass in mFeatureRegister.Keys)
            {
                Dialog featureDialog = Document.Dialogs.Item(featureClass);
                // Copies the bucket into an array for the dialog, which shows all of the class's
                // registered features at once.
                List<long> featureCollection = new List<long>(mFeatureRegister[featureClass]);
                featureDialog.Show(featureCollection.ToArray());
            }

            if (clearRegisteredFeature)
            {
                ClearFeatureRegister();
            }
        }

        /// <summary>
        /// Removes all <see cref="Feature"/> instances from the <see cref="Feature"/>register.
        /// </summary>
        public void ClearFeatureRegister()
        {
            mFeatureRegister.Clear();
        }
        #endregion

        #region QUICKFIX 57232

        /// <summary>
        /// Updates the containing panel.
        /// </summary>
        public override void Refresh()
        {
            // Skips exactly one refresh after a page redirect was queued, then lets later
            // refreshes through again.
            if (!SuppressRefresh)
            {
                base.Refresh();
            }
            else
            {
                SuppressRefresh = false;
            }
        }

        /// <summary>
        /// Sets the workflow title
        /// </summary>
        /// <param name="title">The title.</param>
        public void SetWorkflowTitle(string title)
        {
            workflowLabel.Text = title;
        }

        /// <summary>
        /// Retrieves the selected workflow
        /// </summary>
        /// <param name="ownTreeView">if set to true we use the Workflow Explorer's own tree view; otherwise the feature explorer tree view is used.</param>
        /// <returns>the selected workflow (if any); otherwise null</returns>
        private Workflow GetSelectedWorkflow(bool ownTreeView)
        {
            TreeItem tItem;
            if (ownTreeView)
            {
                tItem = workflowTreeView.SelectedTreeItem;
            }
            else // try the feature explorer
            {
                // Returns null when the document's selection is not a TreeItem, for example when
                // nothing is selected.
                tItem = Document.SelectedTreeItem as TreeItem;
            }

            if (tItem != null && tItem.NodeTypes.Contains(typeof(Workflow).FullName))
            {
                long workflowCategoryID = Convert.ToInt64(tItem.Key, CultureInfo.InvariantCulture);
                // May return null if no workflow has that id; callers check for null.
                Workflow workflow = Document.Connection.Workflows[workflowCategoryID];
                return workflow;
            }
            return null;
        }

        private void ExecuteSelectedWorkflow(bool ownTreeView, bool showParentWarning)
        {
            Workflow workflow = GetSelectedWorkflow(ownTreeView);
            if (workflow != null)
            {
                // Nodes without script code are treated as parent nodes, so they are not run and
                // only get a warning.
                if (string.IsNullOrEmpty(workflow.ScriptCode))
                {
                    if (showParentWarning)
                        Application.MessageBox(Resources.ParentNodeWarning, Resources.MessageBoxTitle);
                }
                else
                {
                    // A start from the document explorer first switches the browser to the
                    // workflow explorer page.
                    if (!ownTreeView)
                    {
                        PrepareForExternalWorkflowCall(Document);
                    }
                    mWorkflowExecuter.ExecuteWorkflow(workflow);
                }
            }
        }

        private bool IsExecuteMenuVisible(Workflow workflow)
        {
            if (!(IsWorkflowExecutable(workflow)))
                return false;

            // Asks the document for the menu it would build for this workflow, so that menu
            // filtering decides whether execute is shown.
            Menu menu = Document.GetMenu(workflow.Caption, new string[] { workflow.GetType().FullName });

            foreach (MenuItem menuItem in menu.MenuItems)
            {
                // Matches by caption text; this throws if DocumentExplorerExecuteWorkflowMenuItem
                // was never set by InitMenus.
                if (String.Equals(menuItem.Text, DocumentExplorerExecuteWorkflowMenuItem.Text, StringComparison.CurrentCultureIgnoreCase))
                    return menuItem.Visible;
            }
            return false;
        }

        private static bool IsWorkflowExecutable(Workflow workflow)
        {
            return (workflow != null && !(String.IsNullOrEmpty(workflow.ScriptCode)));
        }

        /// <summary>
        /// Refreshes the workflow tree.
        /// </summary>
        private void RefreshTree()
        {
            workflowTreeView.RefreshTree();
        }

        /// <summary>
        /// Finds the sibling frame containing the tree-explorer button by its tbbtn_ id and toggles
        /// that toolbar's state; enabled is lowered to JavaScript true or false.
        /// </summary>
        private void RefreshToolbar(string pageId, bool enabled)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("var win = window.open('', 'w{0}');", pageId).AppendLine();
            sb.AppendLine("var frames = win.parent.frames;");
            sb.AppendLine("for (var i = 0; i < frames.length; ++i) {");
            sb.AppendFormat("if (frames[i].document.getElementById('tbbtn_{0}') != null)", mShowTBExplorerToolButton.Guid).AppendLine();
            sb.AppendLine("\t{");
            sb.AppendFormat("frames[i].UpdateToolbarState({0})", enabled.ToString().ToLower(CultureInfo.InvariantCulture)).AppendLine();
            sb.Append("\tbreak; }}").AppendLine();

            Application.Web.AddJavaScriptCode(sb.ToString());
        }
        #endregion

        #region Disposing

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
        #endregion

        #region Windows Form Designer generated code

        // ReSharper disable InconsistentNaming
        private SqlTreeViewWeb workflowTreeView;
        private Label workflowLabel;
        private Button executeButton;
        #region Required designer variable.

        private IContainer components;
        private Panel workflowPanel;
        private Panel workflowButtonPanel;
        private Panel workflowFormsPanel;
        private Panel containerPanel;
        private Panel labelPanel;
        // ReSharper restore InconsistentNaming
        #endregion

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(WorkflowExplorerWebFlyIn));
            workflowTreeView = new SqlTreeViewWeb();
            workflowLabel = new Label();
            executeButton = new Button();
            workflowPanel = new Panel();
            workflowButtonPanel = new Panel();
            workflowFormsPanel = new Panel();
            containerPanel = new Panel();
            labelPanel = new Panel();
            //
            // workflowTreeView
            //
            workflowTreeView.Dock = DockStyle.Fill;
            workflowTreeView.Document = null;
            resources.ApplyResources(this.workflowTreeView, "workflowTreeView");
            workflowTreeView.MenuFilter = ((System.Collections.Hashtable)(resources.GetObject("workflowTreeView.MenuFilter")));
            workflowTreeView.NodeClickable = true;
            workflowTreeView.RootClickable = true;
            workflowTreeView.SelectedGroup = null;
            workflowTreeView.ShowDefaultContextMenu = false;
            workflowTreeView.TabIndex = 2;
            workflowTreeView.SelectedNodeSet += workflowTreeView_SelectedNodeSet;
            workflowTreeView.ContextMenuCreation += workflowTreeView_ContextMenuCreation;
            //
            // workflowLabel
            //
            workflowLabel.Dock = DockStyle.Fill;
            resources.ApplyResources(this.workflowLabel, "workflowLabel");
            //
            // executeButton
            //
            resources.ApplyResources(executeButton, "executeButton");
            executeButton.Click += ButtonExecute_Click;
            //
            // workflowPanel
            //
            workflowPanel.Controls.Add(workflowTreeView);
            workflowPanel.Controls.Add(workflowButtonPanel);
            workflowPanel.Dock = DockStyle.Fill;
            resources.ApplyResources(workflowPanel, "workflowPanel");
            //
            // workflowButtonPanel
            //
            workflowButtonPanel.Controls.Add(executeButton);
            workflowButtonPanel.Dock = DockStyle.Bottom;
            resources.ApplyResources(workflowButtonPanel, "workflowButtonPanel");
            //
            // workflowFormsPanel
            //
            workflowFormsPanel.Dock = DockStyle.Fill;
            resources.ApplyResources(workflowFormsPanel, "workflowFormsPanel");
            //
            // containerPanel
            //
            containerPanel.Controls.Add(workflowPanel);
            containerPanel.Controls.Add(workflowFormsPanel);
            resources.ApplyResources(containerPanel, "containerPanel");
            //
            // labelPanel
            //
            labelPanel.Controls.Add(workflowLabel);
            labelPanel.Dock = DockStyle.Top;
            resources.ApplyResources(labelPanel, "labelPanel");
            //
            // WorkflowExplorerWebFlyIn
            //
            ContainerName = "refreshPageButton";
            Controls.Add(labelPanel);
            Controls.Add(containerPanel);
            Dock = DockStyle.Fill;
            Exclusive = true;
            Fill = true;
            resources.ApplyResources(this, "$this");
            InitMenus += WorkflowExplorerWebFlyIn_InitMenus;
            InitComplete += WebWorkflowFlyIn_InitComplete;
            InitToolBars += WorkflowExplorerWebFlyIn_InitToolBars;
        }
        #endregion
    }
}
