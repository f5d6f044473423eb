/*
 * Hosts an explorer-profile combo box above a SQL tree view and keeps both in step with the tree
 * explorer of the assigned document's connection. Setting Document runs LoadDocument, which moves
 * the event subscriptions from the old connection to the new one, refills the combo box and
 * refreshes the tree, while the Init flag blocks the combo box's selection handler. A profile
 * chosen in the combo box is written back as the explorer's selected group, and the explorer's
 * ExplorerGroupChanged event then updates the combo box and tree; isInternal stops that event from
 * causing a second refresh. Group and group-view changes refill the combo box, document updates
 * refresh the tree, and tree selection and double-clicks are forwarded to the document.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

using AcMapThemeUtilMgd;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Explorer;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.ExceptionDialog;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.SqlTreeView;
using Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Management.Properties;

namespace Autodesk.Map.IM.Management.Controls
{
    public partial class DocumentViewControl : UserControl, IThemeChange
    {
        /// <summary>
        /// Set only around this control's own SetSelectedExplorerGroup call, so handlers raised by
        /// that call skip their refresh or refill; the caller refreshes once afterwards.
        /// </summary>
        private bool isInternal;
        /// <summary>
        /// Backing field for Document; the control's handlers are registered on this document's
        /// connection, so it is replaced only through LoadDocument, which moves them.
        /// </summary>
        private Autodesk.Map.IM.Forms.Document document;
        /// <summary>
        /// Makes repeated Dispose calls no-ops.
        /// </summary>
        private bool disposed = false;
        /// <summary>
        /// Passed to GetSelectedExplorerGroup and SetSelectedExplorerGroup, and chooses between the
        /// private and non-private group lists in FillExplorerGroups.
        /// </summary>
        private bool userRelevant = true;
        private IContainer components;
        private Autodesk.Map.IM.Forms.Desktop.Controls.ComboBox cbxExplorerProfiles;
        private SqlTreeView sqlTV;
        private Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedButton btnEditExplorerProfile;
        private System.Windows.Forms.Label lblTreeItemInfo;
        private System.Windows.Forms.Panel panelTop;
        private ToolTip tip = new ToolTip();

        public DocumentViewControl()
        {
            InitializeComponent();
            // Scales the designer layout from the standard DPI to the screen's DPI; PerformLayout
            // applies the new scaling at once.
            this.AutoScaleDimensions = new System.Drawing.SizeF(ControlHiPPIHelper.StandardDPIX, ControlHiPPIHelper.StandardDPIY);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.PerformLayout();

            tip = new ToolTip();
            tip.SetToolTip(cbxExplorerProfiles, Resources.SelectedExplorerProfile);
            cbxExplorerProfiles.ThemeSupportable = true;
        }


        /// <summary>
        /// Connection handlers are released before the child controls are disposed, so no
        /// connection event can reach a disposed combo box or tree; base.Dispose runs in the
        /// finally block even if releasing throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                try
                {
                    // always remove event handler first!!
                    if (disposing)
                    {
                        if (Document != null)
                        {
                            ReleaseEventHandler(Document.Connection);
                        }

                        // Each designer-wired handler is detached before its control is disposed,
                        // and the field is nulled so the null checks here skip it on any later
                        // pass.
                        if (cbxExplorerProfiles != null)
                        {
                            cbxExplorerProfiles.SelectionChanged -= new ComboBoxEventHandler(this.cbxExplorerGroup_SelectionChanged);
                            cbxExplorerProfiles.Dispose();
                            cbxExplorerProfiles = null;
                        }

                        if (sqlTV != null)
                        {
                            sqlTV.DoubleClick -= new EventHandler(this.sqlTV_DoubleClick);
                            sqlTV.AfterSelect -= new TreeViewEventHandler(this.sqlTV_AfterSelect);
                            sqlTV.Dispose();
                            sqlTV = null;
                        }

                        if (tip != null)
                        {
                            tip.Dispose();
                            tip = null;
                        }

                        if (components != null)
                        {
                            components.Dispose();
                        }
                    }

                    disposed = true;
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
        }

        /// <summary>
        /// Rebuilds the combo box from the connection's group view list and then selects the
        /// explorer's current group. Each entry is keyed by the group ID as an invariant string,
        /// with the group name as its text. Groups are sorted by name, and a view with no group
        /// sorts as an empty name. A group is listed only if it is assigned to at least one of the
        /// current user's user groups.
        /// </summary>
        private void FillExplorerGroups()
        {
            // Empty it first
            cbxExplorerProfiles.Items.Clear();
            cbxExplorerProfiles.Items.SelectedIndex = -1;

            // NOTE: We need to always use the TreeExplorer from the connection
            // because we may get an ArgumentException, when handling ExplorerGroupChanged
            // event (for Document2 with a different explorer group than Document1):
            // "Das IMetaTable-Element ist nicht in der Tabelle 'IMMETAEXPLORERGROUP' enthalten."

            TreeExplorer treeExplorer = this.Document.Connection.TreeExplorer;

            // get all groups
            var explorerGroupViewList = treeExplorer.GroupViewList;

            // hide or show private Groups
            IEnumerable<TreeGroupView> treeGroupViewList = null;
            // True lists the private explorer groups, false the non-private ones.
            if (UserRelevant == true)
                treeGroupViewList = explorerGroupViewList.GetPrivateExplorerGroups();
            else
                treeGroupViewList = explorerGroupViewList.GetNonPrivateExplorerGroups();

            //now order them by explorergroup name
            foreach (var treeGroupView in treeGroupViewList.OrderBy(
                    (treeGroupView) => ((treeGroupView.ExplorerGroup == null) ? string.Empty : treeGroupView.ExplorerGroup.Name)))
            {
                // The break after the first matching user group adds each explorer group at most
                // once, even when the user shares several of its user groups.
                foreach (UserGroup ugGroup in this.Document.ApplicationObject.User.UserGroups)
                {
                    if ((treeGroupView.ExplorerGroup != null) &&
                        (treeGroupView.ExplorerGroup.UserGroups.Contains(ugGroup.ID)))
                    {
                        cbxExplorerProfiles.Items.Add(treeGroupView.ExplorerGroupId.ToString(CultureInfo.InvariantCulture),
                            treeGroupView.ExplorerGroup.Name);
                        break;
                    }
                }
            }
            // Do the insert after sorting process
            bool raiseEvent = false;
            // The no-profile entry with key "-1" is added after the sorted loop, so it always
            // comes last.
            cbxExplorerProfiles.Items.Add("-1", Resources.NoExplorerProfile);


            // get current group
            TreeGroup currGroup = treeExplorer.GroupViewList.GetSelectedExplorerGroup(UserRelevant);
            // A selected group that none of the user's groups belongs to is handled like no
            // selection and falls back to "-1".
            bool userGroupFound = false;
            if (currGroup != null)
            {
                foreach (UserGroup ugGroup in this.Document.ApplicationObject.User.UserGroups)
                {
                    if (currGroup.UserGroups.Contains(ugGroup))
                    {
                        userGroupFound = true;
                        break;
                    }
                }
            }
            // Example: the current group has ID 7 and the user is in one of its groups. If
            // SelectedKey is already "7", raiseEvent is set. If SelectedKey is "3", it is changed
            // to "7". The same check applies to "-1" when there is no group the user may see.
            if ((currGroup != null) && (userGroupFound == true))
            {
                if (string.Compare(cbxExplorerProfiles.Items.SelectedKey, currGroup.ID.ToString(CultureInfo.InvariantCulture
                    ), StringComparison.InvariantCulture) == 0)
                {
                    raiseEvent = true;
                }
                else
                {
                    cbxExplorerProfiles.Items.SelectedKey = currGroup.ID.ToString(CultureInfo.InvariantCulture);
                }
            }
            else if (String.Compare(cbxExplorerProfiles.Items.SelectedKey, "-1", StringComparison.Ordinal) == 0)
            {
                raiseEvent = true;
            }
            else
            {
                cbxExplorerProfiles.Items.SelectedKey = "-1";
            }
            // When the wanted key is already selected, cbxExplorerGroup_SelectionChanged is still
            // run with the current key and value, so the explorer and tree are brought in line
            // even though the selection did not change.
            if (raiseEvent)
            {
                // Do not call cbxExplorerGroup_SelectionChanged() directly,
                // Because it may use current ComboBox state, which
                // may have been set by caller after calling FillExplorerGroups.
                ComboBoxEventArgs ev = new ComboBoxEventArgs()
                {
                    Key = cbxExplorerProfiles.Items.SelectedKey,
                    Value = cbxExplorerProfiles.Items.SelectedValue
                };
                cbxExplorerGroup_SelectionChanged(this, ev);
            }
        }

        /// <summary>
        /// Refreshes with the checked and scroll handling switched on.
        /// </summary>
        internal void RefreshTreeView()
        {
            RefreshTreeView(true);
        }

        /// <summary>
        /// Refresh errors are shown to the user instead of being thrown, so the event handlers that
        /// call this do not fail on a bad tree statement. A DatabaseException opens a task dialog
        /// with its message and the failing command text; any other exception opens the generic
        /// exception dialog.
        /// </summary>
        internal void RefreshTreeView(bool doCheckedAndScrollStuff)
        {
            try
            {
                sqlTV.RefreshTree(doCheckedAndScrollStuff);
            }
            catch (DatabaseException ex)
            {
                var msg = String.Format(Resources.msgInvalidStatement, Environment.NewLine, ex.Message);
                var header = Resources.DocumentExplorer;
                var info = String.Format(Resources.SQLStatement, Environment.NewLine, ex.CommandText);
                TaskDialog.Show(this, msg, header, TaskDialogButtons.OK, TaskDialogIcons.Error, info, false);
            }
            catch (System.Exception ex)
            {
                Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
            }
        }

        #region Event Methods
        /// <summary>
        /// Returns early while Init is set, because LoadDocument fills the combo box and sets the
        /// tree's group itself. Otherwise the selected key is parsed as a long, invariant culture,
        /// and looked up in the connection's explorer groups.
        /// </summary>
        private void cbxExplorerGroup_SelectionChanged(object sender, ComboBoxEventArgs e)
        {
            if (Init) return;

            // NOTE: We need to always use the TreeExplorer from the connection
            // because we may get an ArgumentException, when handling ExplorerGroupChanged
            // event (for Document2 with a different explorer group than Document1):
            // "Das IMetaTable-Element ist nicht in der Tabelle 'IMMETAEXPLORERGROUP' enthalten."

            // gets the new group
            var selectedGroupID = Convert.ToInt64(cbxExplorerProfiles.Items.SelectedKey, CultureInfo.InvariantCulture);
            TreeExplorer treeExplorer = this.Document.Connection.TreeExplorer;
            TreeGroup selectedGroup = treeExplorer.Groups[selectedGroupID];

            // has the group changed?
            if ((selectedGroup == null) ||
                (selectedGroup != treeExplorer.GroupViewList.GetSelectedExplorerGroup(UserRelevant)))
            {
                // raise a event for synchronization
                isInternal = true;
                treeExplorer.GroupViewList.SetSelectedExplorerGroup(selectedGroup, UserRelevant);
                isInternal = false;
            }

            // update buttons
            if (Document != null)
            {
                // The tree takes its group back from the explorer, not from the combo box, and is
                // then refreshed once.
                sqlTV.Document = this.Document;
                sqlTV.SelectedGroup = treeExplorer.GroupViewList.GetSelectedExplorerGroup(UserRelevant);
                RefreshTreeView();
            }
        }

        /// <summary>
        /// Stores the selected item on the document. The tree-item click is raised only when the
        /// tree shows no check boxes. When the DisplayFCInfo setting is on, the label shows "Name
        /// (ID: n)" for a feature class, domain, label definition or topic, and "-" for anything
        /// else. Example: a feature class named Pipes with ID 12 shows "Pipes (ID: 12)". Exceptions
        /// are shown in the exception dialog.
        /// </summary>
        private void sqlTV_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                if (Document != null)
                {
                    Document.SelectedTreeItem = sqlTV.SelectedTBItem;
                    if (sqlTV.CheckBoxes == false)
                    {
                        Document.InvokeTreeItemClick(this, EventArgs.Empty);
                    }

                    if (Autodesk.Map.IM.Management.Settings.DisplayFCInfo(this.Document.ApplicationObject))
                    {
                        if (sqlTV.SelectedTBItem is FeatureClass)
                        {
                            FeatureClass fc = sqlTV.SelectedTBItem as FeatureClass;
                            lblTreeItemInfo.Text = string.Format("{0} (ID: {1})", fc.Name, fc.ID);
                        } else if (sqlTV.SelectedTBItem is Domain)
                        {
                            Domain dom = sqlTV.SelectedTBItem as Domain;
                            lblTreeItemInfo.Text = string.Format("{0} (ID: {1})", dom.Name, dom.ID);
                        }
                        else if (sqlTV.SelectedTBItem is LabelDef)
                        {
                            LabelDef lbl = sqlTV.SelectedTBItem as LabelDef;
                            lblTreeItemInfo.Text = string.Format("{0} (ID: {1})", lbl.Name, lbl.ID);
                        }
                        else if (sqlTV.SelectedTBItem is Topic)
                        {
                            Topic top = sqlTV.SelectedTBItem as Topic;
                            lblTreeItemInfo.Text = string.Format("{0} (ID: {1})", top.Name, top.ID);
                        }
                        else
                        {
                            lblTreeItemInfo.Text = "-";
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
            }
        }

        /// <summary>
        /// The double-click is forwarded to the document only when the tree shows no check boxes.
        /// The generic dialog opens whenever the GenericDoubleClick setting is on, whatever the
        /// check-box mode. Exceptions are shown in the exception dialog.
        /// </summary>
        private void sqlTV_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                if (Document != null)
                {
                    if (sqlTV.CheckBoxes == false)
                    {
                        Document.InvokeTreeItemDoubleClick(this, EventArgs.Empty);
                    }

                    if (Autodesk.Map.IM.Management.Settings.GenericDoubleClick(this.Document.ApplicationObject))
                    {
                        sqlTV.OpenGenericDialog();
                    }
                }
            }
            catch (System.Exception ex)
            {
                Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
            }
        }

        /// <summary>
        /// callback for setting the group
        /// </summary>
        private void ExplorerGroupSelectedChanged(object sender, TreeGroupViewEventArgs e)
        {
            // Copies the explorer's selected group into the combo box and the tree. A null view or
            // a null group selects the "-1" entry and clears the tree's group.
            TreeGroup treeGroup = null;
            if (e.TreeGroupView != null)
            {
                treeGroup = e.TreeGroupView.ExplorerGroup;
            }
            if (treeGroup != null)
            {
                cbxExplorerProfiles.Items.SelectedKey = treeGroup.ID.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                cbxExplorerProfiles.Items.SelectedKey = "-1";
            }

            this.sqlTV.SelectedGroup = treeGroup;

            // Skipped when isInternal is set, since cbxExplorerGroup_SelectionChanged refreshes
            // the tree itself after its own SetSelectedExplorerGroup call.
            if (isInternal == false)
            {
                RefreshTreeView();
            }
        }

        /// <summary>
        /// callback in case the group has been changed in the management console
        /// </summary>
        private void ExplorerGroupChanged(object sender, MetaDataList<TreeGroup>.MetaTableEventArgs e)
        {
            // Registered for both AfterAdd and AfterUpdate of the explorer groups, so each added
            // or edited group rebuilds the list.
            FillExplorerGroups();
        }

        /// <summary>
        /// callback in case the group has been removed in the management console
        /// </summary>
        private void ExplorerGroupRemoved(object sender, MetaDataList<TreeGroup>.MetaTableEventArgs e)
        {
            // has the group the actual selected explorer group?
            TreeGroup expGroup = document.Connection.TreeExplorer.GroupViewList.GetSelectedExplorerGroup(UserRelevant);
            // Example: if the removed group has ID 5 and group 5 is selected, the explorer's
            // selection is cleared first, so the following refill falls back to the "-1" entry.
            if ((expGroup != null) && (expGroup.ID == e.Entry.ID))
            {
                // deselect
                document.Connection.TreeExplorer.GroupViewList.SetSelectedExplorerGroup(null, UserRelevant);
            }

            FillExplorerGroups();
        }
        #endregion Event Methods

        /// <summary>
        /// A management console notifier for the treeview.
        /// </summary>
        private void DocumentsUpdated(object sender, DocumentEventArgs e)
        {
            // Any update to the sys connection's documents reloads the tree.
            RefreshTreeView();
        }

        /// <summary>
        /// Takes over the given document, fills the explorer profiles and registers the event handlers.
        /// </summary>
        private void LoadDocument(Autodesk.Map.IM.Forms.Document document)
        {
            // A null document is ignored, so the previous document and its handlers stay in place.
            if (document != null)
            {
                try
                {
                    // Init stays set for the whole load and is reset in the finally block, so
                    // selection changes made while filling never reach
                    // cbxExplorerGroup_SelectionChanged.
                    Init = true;
                    // Handlers are released first so that loading again never registers them
                    // twice. The previous document's connection, where they were registered, is
                    // released here, and the Dispose path releases the current document's connection.
                    ReleaseEventHandler((this.document != null) ? this.document.Connection : null);
                    // The new document must be assigned before FillExplorerGroups, which reads the
                    // connection and user through Document.
                    this.document = document;

                    this.Enabled = true;
                    FillExplorerGroups();
                    // Subscribes to theme changes; ReleaseEventHandler removes this subscription
                    // together with the connection handlers.
                    Register();

                    // Handlers are attached only after the combo box has been filled, so the fill
                    // itself cannot trigger them.
                    TreeExplorer treeExplorer = document.Connection.TreeExplorer;
                    treeExplorer.GroupViewList.ExplorerGroupChanged += new EventHandler<TreeGroupViewEventArgs>(this.ExplorerGroupSelectedChanged);
                    treeExplorer.Groups.AfterAdd += new EventHandler<MetaDataList<TreeGroup>.MetaTableEventArgs>(this.ExplorerGroupChanged);
                    treeExplorer.Groups.AfterUpdate += new EventHandler<MetaDataList<TreeGroup>.MetaTableEventArgs>(this.ExplorerGroupChanged);
                    treeExplorer.Groups.AfterRemove += new EventHandler<MetaDataList<TreeGroup>.MetaTableEventArgs>(this.ExplorerGroupRemoved);
                    treeExplorer.GroupViewList.AfterAdd += new EventHandler<MetaDataList<TreeGroupView>.MetaTableEventArgs>(this.GroupViewListChanged);
                    treeExplorer.GroupViewList.AfterRemove += new EventHandler<MetaDataList<TreeGroupView>.MetaTableEventArgs>(this.GroupViewListChanged);

                    SysConnection sysConnection = document.Connection.TBSysConnection;
                    if ((sysConnection != null) && (sysConnection.Documents != null))
                    {
                        sysConnection.Documents.Updated += new DocumentEventHandler(this.DocumentsUpdated);
                    }

                    sqlTV.Document = this.Document;
                    sqlTV.SelectedGroup = treeExplorer.GroupViewList.GetSelectedExplorerGroup(UserRelevant);

                    // the selected group must be visible for one of the user's groups
                    bool userGroupFound = false;
                    // Matches the user's groups by ID. Example: if the explorer's selected group
                    // is assigned only to user groups 2 and 4 and the user belongs to group 3, the
                    // tree gets no group.
                    if (sqlTV.SelectedGroup != null)
                    {
                        foreach (UserGroup ugGroup in this.Document.ApplicationObject.User.UserGroups)
                        {
                            if (sqlTV.SelectedGroup.UserGroups.Contains(ugGroup.ID))
                            {
                                userGroupFound = true;
                                break;
                            }
                        }
                    }
                    if ((sqlTV.SelectedGroup != null) && !userGroupFound)
                    {
                        sqlTV.SelectedGroup = null;
                    }

                    // Refreshes once, after the document, group and handlers are all in place.
                    RefreshTreeView();
                }
                finally
                {
                    Init = false;
                }
            }
        }

        /// <summary>
        /// Removes all event handlers registered at the given connection.
        /// </summary>
        private void ReleaseEventHandler(TBConnection tbConnection)
        {
            // A null connection does nothing, not even removing the theme subscription. Removing
            // handlers through new delegate instances works because .NET delegates compare equal
            // when their target and method match.
            if (tbConnection != null)
            {
                Unregister();

                TreeExplorer treeExplorer = tbConnection.TreeExplorer;
                treeExplorer.Groups.AfterAdd -= new EventHandler<MetaDataList<TreeGroup>.MetaTableEventArgs>(this.ExplorerGroupChanged);
                treeExplorer.Groups.AfterUpdate -= new EventHandler<MetaDataList<TreeGroup>.MetaTableEventArgs>(this.ExplorerGroupChanged);
                treeExplorer.Groups.AfterRemove -= new EventHandler<MetaDataList<TreeGroup>.MetaTableEventArgs>(this.ExplorerGroupRemoved);
                treeExplorer.GroupViewList.AfterAdd -= new EventHandler<MetaDataList<TreeGroupView>.MetaTableEventArgs>(this.GroupViewListChanged);
                treeExplorer.GroupViewList.AfterRemove -= new EventHandler<MetaDataList<TreeGroupView>.MetaTableEventArgs>(this.GroupViewListChanged);
                treeExplorer.GroupViewList.ExplorerGroupChanged -= new EventHandler<TreeGroupViewEventArgs>(this.ExplorerGroupSelectedChanged);

                SysConnection sysConnection = tbConnection.TBSysConnection;
                if ((sysConnection != null) && (sysConnection.Documents != null))
                {
                    sysConnection.Documents.Updated -= new DocumentEventHandler(this.DocumentsUpdated);
                }
            }
        }

        /// <summary>
        /// Refills on added or removed group views unless the change comes from this control's own
        /// selection write.
        /// </summary>
        private void GroupViewListChanged(object sender, MetaDataList<TreeGroupView>.MetaTableEventArgs e)
        {
            if (isInternal == false)
            {
                FillExplorerGroups();
            }
        }

        private void GroupViewListAfterAdd(object sender, MetaDataList<TreeGroupView>.MetaTableEventArgs e)
        {
            if (isInternal == false)
            {
                FillExplorerGroups();
            }
        }

        #region Properties
        /// <summary>
        /// Gets or sets the document view to use.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Document views are not supported in Map3D 2013 anymore. Use Document instead.", true)]
        public DocumentView DocumentView
        {
            // Builds a new DocumentView on each read from the sys connection and the document's Id
            // parsed as a Guid, and returns null without a document. The setter ignores its value.
            // The Obsolete attribute with error set to true makes any use of this property a
            // compile error.
            get
            {
                DocumentView view = null;
                if (this.Document != null)
                {
                    Autodesk.Map.IM.Forms.Document doc = this.Document;
                    view = new DocumentView(doc.Connection.TBSysConnection,new Guid(doc.Id));
                }
                return view;
            }
            set
            {
                // does nothing
            }
        }

        /// <summary>
        /// The setter runs LoadDocument, then adjusts the layout for the loaded document. With the
        /// DisplayFCInfo setting off, the info label is hidden and the tree grows by the label's
        /// height. When the map interface is not hosted, the edit button uses the flat style. The
        /// edit button is enabled only while a document is set.
        /// </summary>
        public Autodesk.Map.IM.Forms.Document Document
        {
            get { return this.document; }
            set
            {
                this.LoadDocument(value);

                if (this.Document != null)
                {
                    if (Autodesk.Map.IM.Management.Settings.DisplayFCInfo(this.Document.ApplicationObject))
                    {
                        lblTreeItemInfo.Visible = true;
                    }
                    else
                    {
                        lblTreeItemInfo.Visible = false;
                        sqlTV.Height = sqlTV.Height + lblTreeItemInfo.Height;
                    }

                    if (this.document.ApplicationObject.MapInterface != null)
                    {
                        if (!this.document.ApplicationObject.MapInterface.IsHosted)
                        {
                            btnEditExplorerProfile.FlatStyle = FlatStyle.Flat;
                        }
                    }
                }

                // enabling-state of buttons
                btnEditExplorerProfile.Enabled = this.Document != null;
            }
        }

        /// <summary>
        /// Gets or sets whether the treeview control is in init-process.
        /// </summary>
        private bool Init { get; set; }
        /// <summary>
        /// Shows only those entries in the tree groups combobox which the user may show.
        /// </summary>
        public bool UserRelevant
        {
            // Read by LoadDocument, FillExplorerGroups and the handlers; setting it does not
            // refill anything, so it takes effect on the next load or refill.
            set { userRelevant = value; }
            get { return userRelevant; }
        }

        /// <summary>
        /// used from ManagementPanels as entry for no combobox in explorer
        /// Controls whether the explorer profile is the panel visible
        /// </summary>
        public bool ShowCombobox
        {
            // Shows or hides the top panel, which holds both the profile combo box and the edit
            // button.
            set { panelTop.Visible = value; }
            get { return panelTop.Visible; }
        }

        /// <summary>
        /// Applies the theme to this control and its children, then sets the edit button's theme
        /// color if it still exists.
        /// </summary>
        protected virtual void RefreshForTheme()
        {
            AcMapThemeHelper.RefreshForTheme(this);

            if (btnEditExplorerProfile != null)
                btnEditExplorerProfile.SetThemeColor();
        }

        //IThemeChanged refresh
        public void Register()
        {
            // Called from LoadDocument; the matching Unregister runs in ReleaseEventHandler.
            AcMapThemeReactor.Instance.AddSubscriber(this);
        }

        public void Unregister()
        {
            AcMapThemeReactor.Instance.RemoveSubscriber(this);
        }

#endregion Properties


#region ForTheme

        /// <summary>
        /// IThemeChange entry point; it only forwards to RefreshForTheme.
        /// </summary>
        public void OnThemeChanged()
        {
            RefreshForTheme();
        }

#endregion

        #region Component Designer generated code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DocumentViewControl));
            this.sqlTV = new Autodesk.Map.IM.Forms.SqlTreeView.SqlTreeView()
            {
                IsThemeSupportable = AcMapThemeReactor.Instance.IsReactorActive()
            };
            this.panelTop = new System.Windows.Forms.Panel();
            this.cbxExplorerProfiles = new Autodesk.Map.IM.Forms.Desktop.Controls.ComboBox();
            this.btnEditExplorerProfile = new AcMapThemedButton();
            this.lblTreeItemInfo = new System.Windows.Forms.Label();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // sqlTV
            // 
            this.sqlTV.Application = null;
            this.sqlTV.CheckParentsChildren = true;
            this.sqlTV.Connection = null;
            resources.ApplyResources(this.sqlTV, "sqlTV");
            this.sqlTV.Document = null;
            this.sqlTV.HideSelection = false;
            this.sqlTV.Name = "sqlTV";
            this.sqlTV.ReloadMetaTablesBeforeRefresh = true;
            this.sqlTV.SelectedGroup = null;
            this.sqlTV.SelectedTreeItem = null;
            this.sqlTV.ShowDefaultContextMenu = true;
            this.sqlTV.ShowDefaultSearchMenu = true;
            this.sqlTV.ShowWhereClauses = false;
            this.sqlTV.UserRelevant = true;
            this.sqlTV.DoubleClick += new System.EventHandler(this.sqlTV_DoubleClick);
            this.sqlTV.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.sqlTV_AfterSelect);
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.cbxExplorerProfiles);
            this.panelTop.Controls.Add(this.btnEditExplorerProfile);
            resources.ApplyResources(this.panelTop, "panelTop");
            this.panelTop.Name = "panelTop";
            // 
            // cbxExplorerProfiles
            // 
            resources.ApplyResources(this.cbxExplorerProfiles, "cbxExplorerProfiles");
            this.cbxExplorerProfiles.Name = "cbxExplorerProfiles";
            this.cbxExplorerProfiles.SelectionChanged += new ComboBoxEventHandler(this.cbxExplorerGroup_SelectionChanged);
            // 
            // btnEditExplorerProfile
            // 
            resources.ApplyResources(this.btnEditExplorerProfile, "btnEditExplorerProfile");
            this.btnEditExplorerProfile.Name = "btnEditExplorerProfile";
            this.btnEditExplorerProfile.Click += new System.EventHandler(this.btnEditEG_Click);
            // 
            // lblTreeItemInfo
            // 
            resources.ApplyResources(this.lblTreeItemInfo, "lblTreeItemInfo");
            this.lblTreeItemInfo.Name = "lblTreeItemInfo";

            // 
            // DocumentViewControl
            // 
            this.Controls.Add(this.sqlTV);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.lblTreeItemInfo);
            this.Name = "DocumentViewControl";
            resources.ApplyResources(this, "$this");
            this.panelTop.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
