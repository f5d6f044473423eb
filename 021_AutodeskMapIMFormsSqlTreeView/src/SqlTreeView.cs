/*
 * Shows database explorer items as a lazily loaded Windows Forms tree and maps the selected node
 * to connection metadata objects. RefreshTree asks the connection's TreeExplorer for an
 * ExplorerNode hierarchy, either for the selected group or for the listed definitions, and
 * converts it with BuildTree. Before a rebuild it records expanded states, checked states, the
 * selected node and the scroll position, keyed by TreeItem hash codes, and reapplies them
 * afterwards. Nodes whose items report HasDummyChildren get a placeholder child, and DrawChildren
 * replaces it when the node is expanded, checked, searched or looked up. UpdateCheckStates writes
 * checked nodes back into the group definitions and the TB_EXPLORER_ITEM table. Events from the
 * Document and Connection setters trigger refreshes, which are marshalled to the UI thread or
 * deferred while the control is hidden.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Explorer;
using Autodesk.Map.IM.Data.Explorer.Events;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;
using Autodesk.Map.IM.ImageResources.Tiff;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Forms.SqlTreeView
{
    using TreeNode = System.Windows.Forms.TreeNode;
    using Exception = System.Exception;

    /// <summary>
    /// TreeView Control to show Topobase Database
    /// </summary>
    public class SqlTreeView : AcMapThemedTreeViewMgd
    {
        #region DeklarationCode

        #region Fields

        /// <summary>
        /// Backing store for Document. The Document setter reads the previous value to detach its
        /// group and definition handlers before replacing it, so a document swap leaves no handlers
        /// on the old connection.
        /// </summary>
        private Document document;
        /// <summary>
        /// Explicitly assigned application object. When it is null, the Application property falls
        /// back to the document's ApplicationObject, so most code should read the property rather
        /// than this field.
        /// </summary>
        private Application application; // = null;
        /// <summary>
        /// Explicitly assigned connection. The Connection setter moves the MetaTablesLoaded
        /// subscription whenever this changes. When it is null, the property falls back to
        /// Document.Connection, which then carries no subscription from this control.
        /// </summary>
        private TBConnection connection; // = null;
        private TreeGroup selectedGroup; // = null;
        /// <summary>
        /// Group the tree was last built for. RefreshTree compares its ID with SelectedGroup to
        /// decide whether the saved expanded, checked, selection and scroll states may be reapplied
        /// to the new tree.
        /// </summary>
        private TreeGroup lastRefreshdedGroup = null;
        private TreeNode rootNode; // = null;

        /// <summary>
        /// Rebuilt node whose TreeItem hash equals selectedNodeHash. BuildTree sets it while
        /// creating nodes, and RefreshTree selects it once the rebuild finishes.
        /// </summary>
        private TreeNode newSelectedNode; // = null;
        /// <summary>
        /// Hash of the selected node's TreeItem, captured before a refresh. It is -1 when no node
        /// is selected or the node carries no TreeItem.
        /// </summary>
        private int selectedNodeHash;
        /// <summary>
        /// Maps a TreeItem hash code to the boxed IsExpanded flag of that node. SaveExpandedStates
        /// fills it before a rebuild and LoadExpandedStates reads it afterwards.
        /// </summary>
        private Hashtable expandedStates = new Hashtable();
        /// <summary>
        /// Maps a TreeItem hash code to the node's Checked flag, for the in-memory save and load
        /// pair used around a rebuild.
        /// </summary>
        private Hashtable checkedStates = new Hashtable();
        private Hashtable parentCategories = new Hashtable();
        private SearchNodeForm searchNodeForm; // = null;
        /// <summary>
        /// Lazy cache behind WhereClauses. It is reset to null whenever SelectedGroup changes, so
        /// the next read fetches the newly selected group's clauses.
        /// </summary>
        private Hashtable whereClauses;
        private bool refreshTreeAfterMetaTablesLoaded = true;
        /// <summary>
        /// Set after the first recursive-statement warning in DrawChildren, so that message box
        /// appears once. AfterCheckMethod clears it on the next mouse check, which lets the warning
        /// appear again.
        /// </summary>
        private bool recursiveErrFlag;
        /// <summary>
        /// Set when RefreshTree is called while the control is hidden. TVVisibleChanged runs the
        /// skipped refresh as soon as the control becomes visible.
        /// </summary>
        private bool refreshPending;
        /// <summary>
        /// Holds 0 or 1 and is switched with Interlocked in KeyDown, so only one metadata reload
        /// runs at a time even if F5 handling overlaps.
        /// </summary>
        private int metaTablesReloading;

        private const int SB_VERT = 1;

        private const int SIF_RANGE = 0x1;

        private const int SIF_PAGE = 0x2;

        private const int SIF_POS = 0x4;

        private const int SIF_TRACKPOS = 0x10;

        /// <summary>
        /// Combines range, page, position and track position: 0x1 | 0x2 | 0x4 | 0x10 = 0x17.
        /// GetScrollInfo therefore fills every field, and SetScrollInfo writes them all back.
        /// </summary>
        private const int SIF_ALL = SIF_RANGE | SIF_PAGE | SIF_POS | SIF_TRACKPOS;

        /// <summary>
        /// Managed mirror of the Win32 SCROLLINFO structure. The fields must keep this order and
        /// sequential layout, and cbSize must be set to the marshalled size before each call.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct SCROLLINFO
        {
            public int cbSize;
            public int fMask;
            public int nMin;
            public int nMax;
            public int nPage;
            public int nPos;
            public int nTrackPos;
        }

        /// <summary>
        /// Signature RefreshTree(bool) uses to re-post itself through BeginInvoke when it is called
        /// off the UI thread.
        /// </summary>
        private delegate void RefreshTreeDelegate(bool doCheckedAndScrollStuff);

        /// <summary>
        /// SetLastError lets RefreshTree read the Win32 error through Marshal.GetLastWin32Error
        /// when the scroll query fails.
        /// </summary>
        [DllImport("User32", SetLastError = true)]
        static extern bool GetScrollInfo(IntPtr hWnd, int fnBar, ref SCROLLINFO info);

        [DllImport("User32", SetLastError = true)]
        static extern int SetScrollInfo(IntPtr hWnd, int fnBar, ref SCROLLINFO info, bool redraw);

        #endregion

        #region Con- / Destructors

        /// <summary>
        /// Creates a new instance of SqlTreeView
        /// </summary>
        public SqlTreeView()
        {
            // Subscribes the private handlers to the base TreeView events. The handlers share the
            // names of the events, so base. selects the event. AfterCheck is not wired here; the
            // Document setter attaches it, except when the Client product is running.
            InitializeComponent();

            base.AfterSelect += AfterSelect;
            base.AfterExpand += AfterExpand;

            base.MouseUp += MouseUp;
            base.KeyDown += KeyDown;

            base.BeforeCheck += BeforeCheck;
            VisibleChanged += TVVisibleChanged;

            // Turns on cascading of mouse checks to children and parents in AfterCheckMethod.
            // Definitions starts empty, so RefreshTree without a group builds from no definitions
            // until callers add some.
            CheckParentsChildren = true;

            // default get true
            ShowDefaultSearchMenu = true;
            ShowDefaultContextMenu = true;

            Definitions = new ArrayList();
        }

        #endregion

        /// <summary>
        /// Only sets the control's Text from resources; layout is suspended and resumed around the
        /// change.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();

            Text = Properties.Resources.SqlTreeViewTopobaseExplorer;

            ResumeLayout(false);
        }

        #endregion

        #region Event Declarations

        /// <summary>
        /// Raised before especial Context Menu is shown
        /// </summary>
        public event ContextMenuEventHandler ContextMenuPopUp;

        #endregion

        #region Events

        /// <summary>
        /// Reload tree on F5 or "Reload"
        /// </summary>
        public void RefreshTree()
        {
            // Default refresh keeps the user's expanded and checked nodes, selection and scroll
            // position whenever the group has not changed.
            RefreshTree(true);
        }

        /// <summary>
        /// Reload tree on F5 or "Reload"
        /// </summary>
        /// <param name="doCheckedAndScrollStuff">if true, the method will save and load the nodes checked- and expanded state.</param>
        public void RefreshTree(bool doCheckedAndScrollStuff)
        {
            // A hidden control does not rebuild. The request is remembered in refreshPending and
            // replayed by TVVisibleChanged, so repeated refreshes while hidden collapse into one.
            if (!Visible)
            {
                refreshPending = true;
                return;
            }

            // The flag is cleared before the thread check, so a call that gets re-posted to the UI
            // thread does not leave a pending refresh behind.
            refreshPending = false;

            // delegate to UI Thread if needed
            if (InvokeRequired)
            {
                // BeginInvoke queues the call asynchronously and returns at once. The actual
                // rebuild runs later on the UI thread with the same doCheckedAndScrollStuff value.
                RefreshTreeDelegate method = RefreshTree;
                object[] parms = new object[1] { doCheckedAndScrollStuff };
                BeginInvoke(method, parms);
                return;
            }

            // While InRefresh is true, AfterExpand skips restoring the scroll position and
            // BeforeCheck skips loading children. This matters because BuildTree and
            // LoadExpandedStates expand and check nodes programmatically.
            InRefresh = true;
            Cursor.Current = Cursors.WaitCursor;

            //It Checks if are not comming from same treegroup.
            if ((lastRefreshdedGroup != null && SelectedGroup != null && !lastRefreshdedGroup.ID.Equals(SelectedGroup.ID)) ||
                ((lastRefreshdedGroup == null) && (SelectedGroup != null)) ||
                (lastRefreshdedGroup != null && (SelectedGroup == null)))
            {
                // Reached when the group differs from the one last built: different IDs, or
                // exactly one of the two is null. States are then restored only when both groups
                // are null or share an ID, so saved hashes are not applied to another group's
                // tree.
                doCheckedAndScrollStuff = false;
            }

            // Recorded before the build, so the next refresh compares against this group even if
            // the build below fails.
            lastRefreshdedGroup = SelectedGroup;
            
            // Stays -1 unless GetScrollInfo fails. SetScrollInfo later runs only while it is still
            // -1, so a failed query never writes back an uninitialised structure.
            int nLastError = -1;
            SCROLLINFO si = new SCROLLINFO();
            if (doCheckedAndScrollStuff)
            {
                //only when doing this we save the current state.
                si.cbSize = Marshal.SizeOf(si);
                si.fMask = SIF_ALL;
                if (!GetScrollInfo(this.Handle, SB_VERT, ref si))
                {
                    nLastError = Marshal.GetLastWin32Error();
                }
                // Remembers the selection by item hash because every TreeNode is recreated.
                // newSelectedNode is cleared so a stale node from an earlier build is not
                // reselected.
                selectedNodeHash = GetNodeHashCode(SelectedNode);
                newSelectedNode = null;
            }

            // Suppresses repainting during the rebuild. The matching EndUpdate sits in the finally
            // block below.
            BeginUpdate();
            parentCategories.Clear();

            // The flag is true when no tree has been built yet. In that case there are no old
            // states to save or load, so both blocks below are skipped.
            bool bIsRootNodeExist = (rootNode == null);
            if (doCheckedAndScrollStuff && !bIsRootNodeExist)
            {
                // save expanded & checked states
                expandedStates.Clear();
                // Must run before Nodes.Clear and BuildTree, because BuildTree replaces rootNode
                // and the old nodes would be gone. The in-memory checked states are saved only
                // when check boxes are off.
                SaveExpandedStates(rootNode);
                if (!CheckBoxes)
                {
                    checkedStates.Clear();
                    SaveCheckStatesInMem(rootNode);
                }
            }

            // Clearing the nodes also discards the old dummy placeholders, so lazily loaded
            // branches start unloaded again.
            Nodes.Clear();

            bool connectionLost = false;
            try
            {
                // With an open connection the tree comes from the explorer. Otherwise a single
                // placeholder root is built in the else branch.
                if (Connection.IsOpen) // Connection is still open - dirty data while refreshing
                {
                    var deletedRecords = new StringBuilder();

                    // group is set, Explorer data from group
                    ExplorerNode topNode = null;
                    if (SelectedGroup != null)
                    {
                        // The selected group drives the load; otherwise the Definitions list is
                        // cast to TreeDefinition, which throws if it holds any other type.
                        // LoadExplorerItems appends descriptions of records it finds deleted to
                        // deletedRecords.
                        topNode = Explorer.LoadExplorerItems(SelectedGroup, CheckBoxes, deletedRecords);
                    }
                    else
                    {
                        topNode = Explorer.LoadExplorerItems(Definitions.Cast<TreeDefinition>().ToList(), CheckBoxes, deletedRecords);
                    }

                    // Rebuilds rootNode and all descendants from the explorer hierarchy. It also
                    // sets newSelectedNode when a rebuilt node matches selectedNodeHash.
                    BuildTree(topNode);

                    if (deletedRecords.Length > 0)
                    {
                        // records was deleted while tree builded. It must be reset in memory and sended to user. E.G. Group was deleted but tree afterwards builded.
                        if (SelectedGroup != null)
                        {
                            // When records vanished during a group build, the group definitions
                            // are reset in memory so the next load does not reuse entries that
                            // point at deleted rows.
                            Explorer.GroupDefs.Reset();
                        }

                        Application.MessageBox(
                            string.Format(
                                Properties.Resources.SqlTreeViewDeleteRecordWithID,
                                deletedRecords),
                            Properties.Resources.SqlTreeViewDirtyDataFoundInDatabase
                        );
                    }
                }
                else
                {
                    // Offline root caption: the document name when the document's connection is
                    // still undisposed, otherwise the connection's short connection string.
                    var databaseName = Document != null && !Document.Connection.IsDisposed
                        ? Document.Name
                        : Connection.Identifier.ShortConnectionString;
                    rootNode = new TreeNode
                               {
                                   Text = databaseName,
                                   ImageIndex = TiffImageListProvider.GetImageIndex("DBConnection32oranyV48"),
                                   SelectedImageIndex = TiffImageListProvider.GetImageIndex("DBConnection32oranyV48"),
                                   Checked = true
                               };

                    // The placeholder TreeItem is named "Root" and typed as a document node.
                    // MouseUp can therefore still fetch the document context menu for it.
                    var treeItem = new TreeItem(Explorer, 0)
                                   {
                                       Name = "Root",
                                       Caption = databaseName,
                                       NodeTypesAsString = "Autodesk.Map.IM.Forms.DocumentContextMenuType.Document"
                                   };
                    rootNode.Tag = treeItem;
                }

                Nodes.Add(rootNode);

                // Restores the saved states once the new root is in the view. Expanding a node
                // here raises AfterExpand, which loads lazy children before LoadExpandedStates
                // recurses into them.
                if (doCheckedAndScrollStuff && !bIsRootNodeExist)
                {
                    // load expanded & checked states
                    LoadExpandedStates(rootNode);

                    if (!CheckBoxes)
                    {
                        LoadCheckStatesInMem(rootNode);
                    }
                }

                // The root is always expanded last, whether or not states were restored.
                rootNode.Expand();
            }
            catch (EndOfFileOnCommunicationChannelException eofe)
            {
                // A lost communication channel, a missing user and corrupt data are reported and
                // set connectionLost. That skips reselection and scroll restore, because the tree
                // may be empty.
                Application.MessageBox(string.Format(Properties.Resources.ErrorSQLCommands, eofe.Message),
                    Properties.Resources.Error);
                connectionLost = true;
            }
            catch (IMException ume)
            {
                if (ume is UserDoesNotExistException)
                {
                    Application.MessageBox(ume.Message);
                    connectionLost = true;
                }
                else
                {
                    // Any other IMException propagates to the caller. EndUpdate still runs in the
                    // finally block.
                    throw;
                }
            }
            catch (CorruptDataException ecde)
            {
                Application.MessageBox(ecde.Message);
                connectionLost = true;
            }
            finally
            {
                EndUpdate();
            }

            // Reselection and scroll restore happen only after EndUpdate, so the view is live
            // again when the selection changes and the scroll position is set.
            if (!connectionLost)
            {
                if (doCheckedAndScrollStuff)
                {
                    if (newSelectedNode != null)
                    {
                        SelectedNode = newSelectedNode;
                    }
                    // The scroll structure was filled only when doCheckedAndScrollStuff was true
                    // and GetScrollInfo succeeded, so this writes back exactly that captured
                    // position.
                    if (nLastError == -1)
                    {
                        SetScrollInfo(this.Handle, SB_VERT, ref si, true);
                    }
                }
            }

            Cursor.Current = Cursors.Default;
            InRefresh = false;
        }

        private void BuildTree(ExplorerNode explorerNode)
        {
            // The explorer's top node becomes the new rootNode, with the connection icon, checked,
            // and tagged with its item. Its children are attached through the two-argument
            // overload.
            rootNode = new TreeNode
            {
                Text = explorerNode.Item.Caption,
                ImageIndex = TiffImageListProvider.GetImageIndex("DBConnection32oranyV48"), // DB Connection in topwin
                SelectedImageIndex = TiffImageListProvider.GetImageIndex("DBConnection32oranyV48"), // DB Connection in topwin
                Checked = true,
                Tag = explorerNode.Item
            };

            foreach (ExplorerNode node in explorerNode.Nodes)
            {
                BuildTree(rootNode, node);
            }
        }

        private void BuildTree(TreeNode parentNode, ExplorerNode explorerNode)
        {
            var item = explorerNode.Item;
            var caption = item.Caption;

            // With where clauses shown, a feature class whose clause is stored for this connection
            // gets the clause assigned to its item and shown in its caption.
            if (ShowWhereClauses && item.IsFeatureClass)
            {
                // Builds the WhereClauses key from the connection plus the item name. For an item
                // named ROAD it is the safe connection string followed by "_ROAD".
                string key = Connection.Identifier.SafeConnectionString + "_" + item.Name;
                if (WhereClauses.Contains(key))
                {
                    var whereClause = WhereClauses[key].ToString();
                    item.WhereClause = whereClause;
                    caption = TreeItem.GetCaption(item.Caption, whereClause);
                }
            }

            var currentNode = new TreeNode(caption);
            currentNode.Tag = item;
            // Icons are resolved only when an Application is available. Otherwise the node keeps
            // the view's default image index.
            if (Application != null && (item.Icon != null))
            {
                currentNode.ImageIndex = currentNode.SelectedImageIndex = TiffImageListProvider.GetImageIndex(item.Icon);
            }

            // item is in GroupDef
            if (item.GroupDef != null)
            {
                // Show all records? Then check the checked-status by the parentNode
                // else: order this node by GroupDef.Items list
                if (item.Statement != null && item.Statement.DrawAllRecords)
                {
                    // Items whose statement draws all records are never filtered by the group
                    // definition. With check boxes on they take their parent's checked state.
                    if (CheckBoxes)
                    {
                        currentNode.Checked = parentNode.Checked;
                    }
                }
                else
                {
                    // The item's hash code is its membership key in the group definition's Items
                    // list. The same key is used in SaveCheckStatesInTB.
                    int hashCode = item.GetHashCode();
                    bool isChecked = item.GroupDef.Items.Contains(hashCode);

                    bool parentOK = true;
                    if (item.GroupDef.ParentGroupDef != null)
                    {
                        // check if in parentItems
                        parentOK = item.GroupDef.ParentItems.Contains(hashCode);
                    }

                    // With a parent group definition, an item missing from ParentItems is dropped
                    // entirely. No node is created, and its ExplorerNode children are never
                    // visited.
                    if (!parentOK)
                    {
                        // item has ParentGroup which is checked, but this item is not checked
                        // dont show the item (dont load childs)
                        return;
                    }

                    if (CheckBoxes)
                    {
                        // When UserRelevant is set, items not in the group definition's
                        // NotPrivateItems are left out of the tree.
                        if (UserRelevant & (!IsAPublicItem(item.GroupDef, item)))
                        {
                            return;
                        }

                        //when refreshing the treeview it can happen that the GroupDef or the Items are not reloaded.
                        //this workaround set recreates the checked
                        currentNode.Checked = isChecked;
                    }
                    else
                    {
                        // dont show not checked items (find bug in groupdef method)
                        if (!isChecked)
                        {
                            // Without check boxes the tree only displays the group definition's
                            // selected items, so unchecked ones are not added.
                            return;
                        }
                    }
                }
            }

            // The node is attached before the selection match and before its children are built,
            // so child expansion below can also expand this parent.
            parentNode.Nodes.Add(currentNode);

            // search the selected node
            if (selectedNodeHash == GetNodeHashCode(currentNode))
            {
                newSelectedNode = currentNode;
            }

            // An empty, untagged child only makes the expand glyph appear. DrawChildren replaces
            // it later. SaveExpandedStates and SaveCheckStatesInMem skip it because its Text is
            // empty.
            if (item.HasDummyChildren)
            {
                // add a dummy node to show the plus sign
                currentNode.Nodes.Add(new TreeNode());

                (currentNode.Tag as TreeItem).HasDummyChildren = true;
            }
            else
            {
                // Category children are always built. Statement children are built only when their
                // statement is active; a non-category item with a null Statement would throw here.
                foreach (ExplorerNode nextNode in explorerNode.Nodes)
                {
                    /*
                    * don't add the ExplorerItems if the nextNode(StatementItem) is active is false.
                    * with this the Expanded flag of the _childs for explorerItem_ will be evaluated again too.
                    * (childs are expanded, after the expanded parent is set deactivate
                    */
                    if (nextNode.Item.IsCategoryItem ||
                        nextNode.Item.Statement.Active)
                    {
                        BuildTree(currentNode, nextNode);
                    }
                }

                // Expansion comes from the ExplorerNode flag or, for non-category items, from the
                // statement's Expanded flag. Category items are excluded because their Statement
                // may be null.
                if (explorerNode.Expand || (!item.IsCategoryItem && item.Statement.Expanded))
                {
                    currentNode.Expand();
                }
            }

            // Propagates expansion upward as the recursion unwinds, so an expanded node is never
            // hidden under a collapsed parent.
            if (currentNode.IsExpanded && !parentNode.IsExpanded)
            {
                parentNode.Expand();
            }
        }

        private static bool IsAPublicItem(TreeGroupDef groupDef, TreeItem item)
        {
            // Linear scan comparing keys by their string form. A matching string counts as public
            // even when the underlying key types differ.
            foreach (TreeItem it in groupDef.NotPrivateItems)
            {
                if (it.Key.ToString() == item.Key.ToString())
                    return true;
            }

            return false;
        }

        private void Connection_MetaTablesLoaded(object sender, EventArgs e)
        {
            // Refreshes on every metadata reload unless RefreshTreeAfterMetaTablesLoaded is off.
            // In that case KeyDown performs the refresh itself.
            if (this.RefreshTreeAfterMetaTablesLoaded)
            {
                this.RefreshTree();
            }
        }

        private void BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            try
            {
                if (!InRefresh)
                {
                    if (CheckBoxes)
                    {
                        // Checking a collapsed node would otherwise cascade only to the dummy
                        // placeholder. Loading the real children first lets AfterCheckMethod reach
                        // them.
                        if (!e.Node.IsExpanded)
                        {
                            // is not expanded, we cant get checked childs, so load them.
                            var topnode = TopNode;
                            // Loading children can shift the view. The first visible node captured
                            // before the load is scrolled back into view afterwards.
                            DrawChildren(e.Node);
                            // workaround so fix this missbehavior (childs not beeing drawn correctly)
                            topnode.EnsureVisible();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (!ex.HandleException(this.Document, Properties.Resources.Error))
                {
                    ExceptionDialog.Dialog.ShowExceptionDialog(Parent, ex, false, true);
                }
            }
        }

        private void AfterExpand([NotNull]object sender, [NotNull]TreeViewEventArgs e)
        {
            try
            {
                if (e.Node != null)
                {
                    // The scroll position is captured before DrawChildren, because inserting the
                    // loaded nodes can move the scroll bar.
                    SCROLLINFO si = new SCROLLINFO();
                    si.cbSize = Marshal.SizeOf(si);
                    si.fMask = SIF_ALL;
                    GetScrollInfo(this.Handle, SB_VERT, ref si);

                    // Replaces the dummy placeholder with real children. It does nothing for nodes
                    // that are already loaded.
                    DrawChildren(e.Node);

                    if (!InRefresh)
                    {
                        SetScrollInfo(this.Handle, SB_VERT, ref si, true);
                        // Outside a refresh, the saved position is written back. Height is then
                        // changed by one pixel and restored, which resizes the control and makes
                        // it lay out and repaint with the restored scroll bar.
                        Height += 1;
                        Height -= 1;
                    }
                }
            }
            catch (NotConnectedToDbException ex)
            {
                Application.ShowErrorMessage(ex, Properties.Resources.Error, ex.Message);
            }
            catch (Exception ex)
            {
                if (!ex.HandleException(this.Document, Properties.Resources.Error))
                {
                    ExceptionDialog.Dialog.ShowExceptionDialog(Parent, ex, false, true);
                }
            }
        }

        private void AfterSelect([NotNull] object sender, [NotNull] TreeViewEventArgs e)
        {
            try
            {
                SelectTreeItem(e.Node);
            }
            catch (Exception ex)
            {
                if (!ex.HandleException(this.Document, Properties.Resources.Error))
                {
                    ExceptionDialog.Dialog.ShowExceptionDialog(Parent, ex, false, true);
                }
            }
        }

        private void MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    // Right-clicking empty space returns without a menu. Otherwise the clicked
                    // node is selected first, which raises AfterSelect, so SelectedTreeItem refers
                    // to it.
                    TreeNode node = GetNodeAt(e.X, e.Y);

                    if (node == null)
                    {
                        return;
                    }
                    SelectedNode = node;

                    if (SelectedTreeItem != null)
                    {
                        if (ShowDefaultContextMenu || ShowDefaultSearchMenu)
                        {
                            ContextMenuStrip contextMenu = null;

                            if (ShowDefaultContextMenu && Document != null)
                            {
                                // Menus are looked up by item Name, or by Caption when the name is
                                // null, together with the item's node type strings.
                                string menuName = SelectedTreeItem.Name ?? SelectedTreeItem.Caption;
                                contextMenu = Document.Desktop.GetMenu(menuName, SelectedTreeItem.NodeTypesAsStringArray);
                            }

                            // Without a document menu, an empty strip is used, so ContextMenuPopUp
                            // subscribers and the search entry can still fill it.
                            if (contextMenu == null)
                            {
                                contextMenu = new ContextMenuStrip();
                            }

                            try
                            {
                                ContextMenuEventArgs cmea = new ContextMenuEventArgs(contextMenu);
                                // Subscribers may add or change items on the strip in the event
                                // arguments. If any handler throws, the error is shown and no menu
                                // appears.
                                OnContextMenuPopUp(cmea);
                            }
                            catch(Exception exc)
                            {
                                Application.MessageBox(exc.Message, Properties.Resources.Error);
                                return;
                            }

                            // default search menu
                            if (ShowDefaultSearchMenu)
                            {
                                // add separator
                                bool bVisible = false;
                                // A separator is added only when at least one item is visible, so
                                // the search entry never follows an empty or fully hidden menu.
                                for (int i = 0; i < contextMenu.Items.Count; i++)
                                    if (contextMenu.Items[i].Visible)
                                    {
                                        bVisible = true;
                                        break;
                                    }

                                if (bVisible)
                                {
                                    ToolStripSeparator Sep = new ToolStripSeparator();
                                    contextMenu.Items.Add(Sep);
                                }

                                // add search menu
                                ToolStripMenuItem miSearch = new ToolStripMenuItem(
                                    Properties.Resources.SqlTreeViewSearch);

                                // Each popup creates a new search item with its own handler. It
                                // opens the same search form as Ctrl+F.
                                miSearch.Click += miSearch_Clicked;
                                contextMenu.Items.Add(miSearch);
                            }

                            // A menu with no items is not shown at all. This happens only when the
                            // search menu is off and no items were supplied.
                            if(contextMenu.Items.Count > 0)
                                contextMenu.Show(this, new Point(e.X, e.Y));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (!ex.HandleException(this.Document, Properties.Resources.Error))
                {
                    ExceptionDialog.Dialog.ShowExceptionDialog(Parent, ex, false, true);
                }
            }
        }

        private void KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.F5)  // Refresh
                {
                    if (this.ReloadMetaTablesBeforeRefresh)
                    {
                        // CompareExchange changes the flag from 0 to 1 only if it was 0. A second
                        // F5 arriving during a reload skips the reload but still continues to the
                        // refresh logic below.
                        if (this.Connection != null &&
                            Interlocked.CompareExchange(ref metaTablesReloading, 1, 0) == 0 /*allow only one thread at a time to load meta tables*/)
                        {
                            // load updated metatables from the db
                            try
                            {
                                // Reloads the metadata tables in the connection's current
                                // enterprise mode.
                                this.Connection.LoadMetaTables(this.Connection.EnterpriseMode);
                            }
                            catch (Exception ex)
                            {
                                // If HandleException does not handle the error, it is rethrown and
                                // reaches the outer catch, which shows the exception dialog. A
                                // handled error closes the workspace instead.
                                if (!ex.HandleException(this.Application, Autodesk.Map.IM.Config.ProductInfo.CurrentProductName))
                                {
                                    throw;
                                }

                                this.Application.CloseWorkspace();
                            }
                            finally
                            {
                                // Runs on success and failure alike, so a failed reload never
                                // blocks later reloads.
                                Interlocked.Exchange(ref metaTablesReloading, 0);
                            }
                        }

                        if (this.SelectedGroup != null && this.Connection != null)
                        {
                            // Re-reads the selected group by ID from the explorer, so the tree
                            // uses the group object from the reloaded metadata. The setter also
                            // clears the where-clause cache.
                            this.SelectedGroup = this.Connection.TreeExplorer.Groups[this.SelectedGroup.ID];
                        }

                        // When the MetaTablesLoaded handler refreshes on reload, an explicit
                        // refresh here is skipped, leaving it to Connection_MetaTablesLoaded.
                        if (!this.RefreshTreeAfterMetaTablesLoaded)
                        {
                            this.RefreshTree();
                        }
                    }
                    else
                    {
                        this.RefreshTree();
                    }

                    // After every F5, the document's dialogs are unloaded so they are rebuilt the
                    // next time they are opened.
                    if (document != null)
                    {
                        // Unload dialogs
                        document.Dialogs.UnloadAll();
                    }
                }
                else if (e.KeyCode == Keys.F1)
                {
                    // Shift+F1 shows a message box describing the selected node and its item.
                    if (e.Shift)
                    {
                        // Condition for following Debug Piece of Code: ShiftKey+F1 Pressed
                        PromptTreeNodeInfos();
                    }
                }
                else if (e.KeyCode == Keys.F)
                {
                    if (e.Control)
                    {
                        // Condition for following Debug Piece of Code: CtrlKey+F Pressed
                        OpenSearchForm();
                    }
                }
            }
            catch (Exception ex)
            {
                if (!ex.HandleException(this.Document, Properties.Resources.Error))
                {
                    ExceptionDialog.Dialog.ShowExceptionDialog(Parent, ex, false, true);
                }
            }
        }

        private void TVVisibleChanged(object sender, EventArgs e)
        {
            // Runs the refresh that RefreshTree deferred while hidden, once the control becomes
            // visible. Hiding the control again does nothing.
            if (this.refreshPending)
            {
                if (this.Visible)
                {
                    this.RefreshTree();
                }
            }
        }

        #endregion

        #region Methods

        #region public

        /// <summary>
        /// Updates the Check States of  the entire tree in the TreeGroup
        /// </summary>
        /// <param name="userRelevant">Only store items of current user.</param>
        public void UpdateCheckStates(bool userRelevant)
        {
            // Check states belong to a group, so without a selected group nothing is written.
            if (SelectedGroup == null)
            {
                return;
            }

            // The wait cursor is set and reset only when the Client product is not running.
            if (ProductInfo.CurrentlyRunning != Product.Client)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            // Remove all items that belongs to current user from all GroupDefs
            // load new items to GroupDefs
            foreach (TreeGroupDef groupDef in SelectedGroup.GroupDefs)
            {
                // All Items lists are emptied first, so only currently checked nodes end up
                // stored. SetItemsNull additionally marks the items for reloading when
                // userRelevant is false.
                groupDef.Items.Clear();
                if (!userRelevant)
                {
                    groupDef.SetItemsNull(); // to load the groupdefs again.
                }
            }

            foreach (TreeNode rootnode in Nodes)
            {
                // Walks every top-level node and adds each checked item to its group definition's
                // Items.
                SaveCheckStatesInTB(rootnode, userRelevant);
            }

            foreach (TreeGroupDef groupDef in SelectedGroup.GroupDefs)
            {
                foreach (TreeGroupDef childGroupDef in groupDef.ChildGroupDefs)
                {
                    // For every child group definition, the parent items are marked for reloading.
                    // The database rows are then pruned to match the parent.
                    childGroupDef.SetParentItemsNull();

                    // Deletes the child definition's rows whose stmt_id, category_id, key and name
                    // tuple is absent from the parent definition; null ids count as equal.
                    // Example: child rows A and B, parent row A only; MINUS leaves B, so child row
                    // B is deleted.
                    string sqlCommand = $"delete from TB_EXPLORER_ITEM where id in (select id from TB_EXPLORER_ITEM a, (select stmt_id, category_id, key, name from TB_EXPLORER_ITEM where group_def_id={childGroupDef.ID} minus select stmt_id, category_id, key, name from TB_EXPLORER_ITEM where group_def_id={groupDef.ID}) b where (a.stmt_id=b.stmt_id or (a.stmt_id is null and b.stmt_id is null)) and (a.category_id=b.category_id or (a.category_id is null and b.category_id is null)) and a.key=b.key and a.name=b.name and a.group_def_id={childGroupDef.ID})";
                    Command command = new Command(sqlCommand, Connection);
                    command.ExecuteNonQuery();

                    // Reloads the child's Items from the database, so memory matches the rows that
                    // were just pruned.
                    childGroupDef.Items.LoadItems();
                }
            }

            // Notifies listeners that the group's items changed. The notification passes
            // SelectedGroup.
            Explorer.Groups.OnItemsUpdated(new GroupEventArgs(SelectedGroup));

            if (ProductInfo.CurrentlyRunning != Product.Client)
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Returns nodes with key equal to key and nodetype equal to nodetype
        /// </summary>
        /// <param name="key">Key of the node (mostly id of the tablerow, connected to the treeview item)</param>
        /// <param name="nodeType">NodeType of the node (DocumentcontextMenuTypes, like Group, Table, FeatureClass) - use nodeType.name for this.</param>
        /// <returns>The node identified by key and nodetype</returns>
        public TreeNode GetNode(object key, TreeNodeType nodeType)
        {
            // Searches below RootNode only, so the root node itself is never returned.
            return GetNode(RootNode, key, nodeType);
        }

        /// <summary>
        /// Tries to Open Generic Dialog
        /// Only for type tables :  DBTable class and FeatureClass
        /// </summary>
        public void OpenGenericDialog()
        {
            if (Document != null)
            {
                try
                {
                    if (SelectedNode != null)
                    {
                        if (SelectedTreeItem != null)
                        {
                            // Only table-typed items with a name qualify. The table's existence is
                            // checked in the database before any dialog lookup.
                            if (!String.IsNullOrEmpty(SelectedTreeItem.Name) && IsTableTreeItem(SelectedTreeItem))
                            {
                                // create tabletobject to check for this tables open dialog
                                var tableName = SelectedTreeItem.Name;
                                var table = new DBTable(Connection, tableName);
                                if (table.Exists())
                                {
                                    // try to open dialog
                                    Dialog d = Document.Dialogs.Item(SelectedTreeItem.Name);
                                    // Dialogs.Item may return null for a table without a dialog.
                                    // In that case nothing is shown; any exception from the lookup
                                    // is reported in the catch below.
                                    if (d != null)
                                    {
                                        d.Show();
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    // Error happens when Dialog is not available e.g Select Table Action
                    Application.MessageBox(exc.Message, exc.Source);
                }
            }
        }

        /// <summary>
        /// Select a node by given text.
        /// searches from current selected node, searches downwards and when reaching the last, from the top to the currently selected node
        /// </summary>
        /// <param name="nodeText">the text of the node which is wanted</param>
        /// <returns>if node was found</returns>
        public bool SelectNode(string nodeText)
        {
            // Default search uses an exact, case-sensitive match and starts from the root.
            return SelectNode(nodeText, true, true, true);
        }

        public bool SelectNode(string nodeText, bool exactMatch, bool caseSensitive, bool searchFromTop)
        {
            Cursor.Current = Cursors.WaitCursor;
            BeginUpdate();
            try
            {
                TreeNode oldSelectedNode = null;
                // Starting from the top is done by temporarily selecting the root. The search
                // itself never tests the currently selected node, so the root is not tested
                // either.
                if(searchFromTop)
                {
                    oldSelectedNode = SelectedNode;
                    SelectedNode = RootNode;
                }

                // The search runs forward in depth-first order from the selection to the end of
                // the tree and does not wrap around. Returning here still runs the finally block.
                var selectNode = searchNode(nodeText, exactMatch, caseSensitive);
                if (selectNode != null)
                {
                    SelectedNode = selectNode;
                    return true;
                }

                // On a miss, the earlier selection is restored only if the search moved it to the
                // root. A failed search from the current node leaves the selection where it was.
                if (oldSelectedNode != null)
                {
                    SelectedNode = oldSelectedNode;
                }
                MessageBox.Show(
                    string.Format(Properties.Resources.TextCouldNotBeFound, nodeText),
                    Properties.Resources.TopobaseExplorer,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    string.Format(Properties.Resources.SearchCouldNotBeFinished, Environment.NewLine, ex.Message),
                    Properties.Resources.TopobaseExplorer,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            finally
            {
                EndUpdate();
                Cursor.Current = Cursors.Default;
            }

            return false;
        }

        private TreeNode searchNode(string nodeText, bool exactMatch, bool caseSensitive)
        {
            // A regex is built only for non-exact searches. Exact searches compare whole captions
            // instead.
            Regex regex = null;
            if (!exactMatch)
            {
                regex = GenerateRegex(nodeText, caseSensitive);
            }

            for (var currentNode = SelectedNode; currentNode != null;)
            {
                var foundNode = searchNode(nodeText, exactMatch, caseSensitive, regex, currentNode);
                if (foundNode != null)
                {
                    return foundNode;
                }

                // next at same level
                if(currentNode.NextNode != null)
                {
                    // After a subtree is exhausted, the walk moves to the next sibling, or else to
                    // the next sibling of the nearest ancestor that has one. It ends after the
                    // last top-level branch.
                    currentNode = currentNode.NextNode;
                }
                else
                {
                    // next at nextlevel
                    currentNode = GetParentNode(currentNode);
                }
            }

            return null;
        }

        private TreeNode searchNode(string nodeText, bool exactMatch, bool caseSensitive, Regex regex,
            TreeNode currentNode)
        {
            // check current node
            if ((currentNode != SelectedNode))
            {
                // The selected node is excluded so that repeated searches move past the current
                // hit. Regex matches are unanchored, so any substring of the caption matches.
                if (!exactMatch)
                {
                    if (regex.IsMatch(currentNode.Text))
                    {
                        return currentNode;
                    }
                }
                else if (caseSensitive)
                {
                    // Exact matching compares the whole caption with invariant culture rules,
                    // ignoring case only when caseSensitive is false.
                    if (nodeText.Equals(currentNode.Text, StringComparison.InvariantCulture))
                    {
                        return currentNode;
                    }
                }
                else
                {
                    if (nodeText.Equals(currentNode.Text, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return currentNode;
                    }
                }
            }

            bool isCollapsed = false;
            var treeItem = GetTreeItem(currentNode);
            // Unloaded branches are expanded so that their lazily loaded children can be searched,
            // which can load large parts of the tree.
            if (treeItem != null && treeItem.HasDummyChildren)
            {
                // Applies only to a statement that lists itself as a child statement. The nearest
                // ancestor carrying a statement is compared with the current node.
                if (treeItem.Statement != null && 
                    treeItem.Statement.ChildStatements.Any(it => it.ChildID == treeItem.Statement.ID))
                {
                    // The walk up stops at the first ancestor whose item has a non-zero
                    // StatementID.
                    TreeNode parentNode = currentNode.Parent;
                    while (parentNode != null)
                    {
                        if (GetTreeItem(parentNode).StatementID != 0)
                        {
                            break;
                        }

                        parentNode = parentNode.Parent;
                    }

                    if (parentNode != null)
                    {
                        var parentTreeItem = GetTreeItem(parentNode);
                        // The same key under the same statement as that ancestor would repeat the
                        // same rows indefinitely, so the search stops with a recursion error.
                        if (String.Compare(treeItem.Key.ToString(), parentTreeItem.Key.ToString(), StringComparison.Ordinal) == 0 &&
                            parentTreeItem.StatementID == treeItem.StatementID)
                        {
                            throw new IMException(
                                IMExceptionType.ExploreStatementRecursive, treeItem.Statement.Name);
                        }
                    }
                }

                // Expanding raises AfterExpand, which loads the children through DrawChildren.
                // isCollapsed records that this search opened the node.
                currentNode.Expand();
                isCollapsed = true;
            }

            // recurse on child nodes
            foreach (TreeNode childNode in currentNode.Nodes)
            {
                var node = searchNode(nodeText, exactMatch, caseSensitive, regex, childNode);
                if (node != null)
                {
                    return node;
                }
            }

            // A branch opened only for searching is collapsed again when it holds no match. A
            // branch containing the match stays expanded, so the hit is visible.
            if (isCollapsed)
            {
                currentNode.Collapse();
            }

            return null;
        }

        private static Regex GenerateRegex(string pattern, bool caseSensitive)
        {
            // A trailing " /r" marks the text as a raw regular expression. Replace removes every
            // occurrence of " /r", not only the trailing one.
            if (pattern.EndsWith(" /r", StringComparison.Ordinal))
            {
                pattern = pattern.Replace(" /r", "");
            }
            else
            {
                // The backslash is escaped first. If it came later, it would double the
                // backslashes added for the other characters.
                const string toEscapeCharacters = @"\.$^{[(|)+?";

                foreach (var toEscapeCharacter in toEscapeCharacters)
                {
                    pattern = pattern.Replace(toEscapeCharacter.ToString(), @"\" + toEscapeCharacter);
                }

                // After escaping, '*' becomes a lazy wildcard. Example: "pipe*.dwg" becomes
                // "pipe*\.dwg", then "pipe.*?\.dwg", which also matches inside "old pipe1.dwg
                // copy".
                pattern = pattern.Replace("*", ".*?");
            }

            // Case sensitivity applies to both raw and wildcard patterns.
            if (caseSensitive)
            {
                return new Regex(pattern);
            }
            else
            {
                return new Regex(pattern, RegexOptions.IgnoreCase);       
            }
        }

        private static TreeNode GetParentNode(TreeNode selectedNode)
        {
            // Example: C is the last child of B, B is the last child of A, and A's next sibling is
            // D, so D is returned. Top-level nodes, and nodes with no later sibling anywhere above
            // them, yield null.
            if (selectedNode != null && selectedNode.Parent != null)
            {
                var parentNode = selectedNode.Parent;
                if (parentNode.NextNode != null)
                {
                    return parentNode.NextNode;
                }
                return GetParentNode(parentNode);
            }
            return null;
        }

        private TreeNode GetNode(TreeNode parent, int hash)
        {
            if (parent != null)
            {
                // Unloaded children are drawn before descending, so a lookup can load every lazy
                // branch it passes through.
                var parentItem = GetTreeItem(parent);

                if (parentItem.HasDummyChildren)
                {
                    DrawChildren(parent);
                }

                foreach (TreeNode childNode in parent.Nodes)
                {
                    TreeItem childItem = GetTreeItem(childNode);
                    // Items are matched by hash code only. Only descendants are compared, never
                    // the starting node, and the first depth-first match wins.
                    if (childItem != null && childItem.GetHashCode() == hash)
                    {
                        return childNode;
                    }

                    TreeNode node = GetNode(childNode, hash);
                    if (node != null)
                    {
                        return node;
                    }
                }
            }
            return null;
        }

        private TreeNode GetNode(TreeNode parent, object key, TreeNodeType nodeType)
        {
            if ((parent != null) && (key != null) && (nodeType != null))
            {
                var parentItem = GetTreeItem(parent);

                if (parentItem.HasDummyChildren)
                {
                    DrawChildren(parent);
                }

                foreach (TreeNode childNode in parent.Nodes)
                {
                    TreeItem childItem = GetTreeItem(childNode);
                    if (childItem != null)
                    {
                        // A Guid key is compared by its string form. The conversion persists for
                        // the remaining siblings and the recursive calls.
                        if (key is Guid)
                        {
                            key = key.ToString();
                        }

                        // Both the key and one of the node's NodeTypes must match. Nodes without a
                        // TreeItem are still searched below.
                        if (childItem.Key.Equals(key) && childItem.NodeTypes.Contains(nodeType))
                        {
                            return childNode;
                        }
                    }

                    TreeNode node = GetNode(childNode, key, nodeType);
                    if (node != null)
                    {
                        return node;
                    }
                }
            }
            return null;
        }

        private void DrawChildren(TreeNode node)
        {
            if (node != null)
            {
                TreeItem item = GetTreeItem(node);
                if (item != null && item.HasDummyChildren)
                {
                    BeginUpdate();

                    try
                    {
                        // The placeholder is removed before loading, so the real children replace
                        // it.
                        node.Nodes.Clear();

                        foreach (TreeStmtStmt statement in item.Statement.ChildStatements)
                        {
                            // Inactive child statements produce no nodes. That matches the filter
                            // BuildTree applies to already loaded children.
                            if (statement.ChildStatement.Active)
                            {
                                // Finds the nearest ancestor whose item has a non-zero
                                // StatementID, stopping at untagged nodes. A root with no
                                // statement ancestor skips the recursion checks.
                                TreeNode parentNode = node.Parent;
                                while (parentNode != null && parentNode.Tag != null)
                                {
                                    if (GetTreeItem(parentNode).StatementID != 0)
                                    {
                                        break;
                                    }

                                    parentNode = parentNode.Parent;
                                }

                                if (parentNode != null && parentNode.Tag != null)
                                {
                                    // parent node has a stmtID - there is an next action stmt above
                                    var parentTreeItem = GetTreeItem(parentNode);

                                    // For a statement that is its own child, a SelectStatement
                                    // without a "{0}" placeholder has no filter and returns the
                                    // same rows again. Loading it under a statement ancestor
                                    // therefore throws a recursion error.
                                    if (item.Statement.ChildStatements.Any(it => it.ChildID == item.Statement.ID))
                                    {
                                        // current action has childstatement which is action statement itself
                                        if (!item.Statement.SelectStatement.Contains(@"{0}"))
                                            // No "{0}" means child pattern does not contain a filter so it is the same as parent
                                        {
                                            throw new IMException(
                                                IMExceptionType.ExploreStatementRecursive, item.Statement.Name);
                                        }
                                        // Also throws when the self-referencing child would load
                                        // under an ancestor with the same key as this item.
                                        if (item.Statement.ID == statement.ChildStatement.ID && 
                                            String.Compare(item.Key.ToString(), parentTreeItem.Key.ToString(), StringComparison.Ordinal) == 0)
                                        {
                                            throw new IMException(
                                                IMExceptionType.ExploreStatementRecursive, item.Statement.Name);
                                        }
                                    }
                                }

                                // InRefresh is raised while the loaded nodes are built, so
                                // expansions inside BuildTree skip scroll restoring and
                                // BeforeCheck skips loading.
                                InRefresh = true;

                                ExplorerNode explorerNode = new ExplorerNode(item);
                                var deletedRecords = new StringBuilder();
                                // Items inside a group definition load through that group
                                // definition and its Definition. Other items load through the
                                // definition found by their DefinitionID.
                                if (item.GroupDef != null)
                                {
                                    Explorer.LoadExplorerItems(explorerNode, item.Key, statement.ChildStatement, item.GroupDef.Definition, item.GroupDef,
                                        0, false, deletedRecords);
                                }
                                else
                                {
                                    Explorer.LoadExplorerItems(explorerNode, item.Key, statement.ChildStatement, Explorer.Definitions[item.DefinitionID], null,
                                        0, false, deletedRecords);
                                }

                                // The loaded items pass through the same BuildTree filters as a
                                // full refresh, including where clauses, check states and
                                // selection matching.
                                foreach (ExplorerNode nextNode in explorerNode.Nodes)
                                {
                                    BuildTree(node, nextNode);
                                }

                                if (deletedRecords.Length > 0)
                                {
                                    Application.MessageBox(
                                        string.Format(
                                            Properties.Resources.SqlTreeViewDeleteRecordWithID,
                                            deletedRecords),
                                        Properties.Resources.SqlTreeViewDirtyDataFoundInDatabase
                                    );
                                }

                                InRefresh = false;
                            }
                        }

                        // Cleared only after every child statement has loaded, so the node is not
                        // reloaded on the next expand. A thrown error leaves the flag set.
                        item.HasDummyChildren = false;
                    }
                    catch (IMException ume)
                    {
                        if (ume.Type == IMExceptionType.ExploreStatementRecursive)
                        {
                            // A recursion error is shown once until the next mouse check. A
                            // missing user is always reported, and any other IMException
                            // propagates after EndUpdate.
                            if (!recursiveErrFlag)
                            {
                                recursiveErrFlag = true;
                                Application.MessageBox(ume.Message);
                            }
                        }
                        else if (ume is UserDoesNotExistException)
                        {
                            Application.MessageBox(ume.Message);
                        }
                        else
                        {
                            throw;
                        }
                    }
                    finally
                    {
                        EndUpdate();
                    }
                }
            }
        }

        private void SaveExpandedStates(TreeNode node)
        {
            // Dummy placeholders have empty Text and no item, so they are skipped.
            if (node.Text.Length == 0)
            {
                return;
            }

            int hash = GetNodeHashCode(node);

            // If node already exists, user has removed before using menu and another
            // was added, but with the same hasCode. ignore it.
            if (!expandedStates.ContainsKey(hash))
            {
                // The first node with a given hash keeps its state. A later node with the same
                // hash is ignored.
                expandedStates.Add(hash, node.IsExpanded);
            }

            // Only expanded branches are recorded below this node. Nodes under collapsed ones have
            // no entry and are treated as collapsed on load.
            if (node.IsExpanded)
            {
                foreach (TreeNode child in node.Nodes)
                {
                    SaveExpandedStates(child);
                }
            }
        }

        private void LoadExpandedStates(TreeNode node)
        {
            // Leaves have nothing to expand. Unloaded nodes still hold their placeholder child, so
            // they reach the check below.
            if (node.Nodes.Count == 0)
            {
                return;
            }

            int hash = GetNodeHashCode(node);

            // If node doesn't already exists, it is a new added node. all child nodes are new, too.
            if ((expandedStates.ContainsKey(hash)) && (Convert.ToBoolean(expandedStates[hash])))
            {
                // Expanding first loads lazy children through AfterExpand, so the loop below
                // recurses into real nodes rather than the placeholder.
                node.Expand();
                foreach (TreeNode child in node.Nodes)
                {
                    LoadExpandedStates(child);
                }
            }
            else
            {
                // Nodes with no saved state are new since the last save, or were collapsed, and
                // end up collapsed.
                node.Collapse();
            }
        }

        private void SaveCheckStatesInMem(TreeNode node)
        {
            if (node.Text.Length == 0)
            {
                return;
            }

            int hash = GetNodeHashCode(node);

            // If node already exists, user has removed before using menu and another
            // was added, but with the same hasCode. ignore it.
            if (!checkedStates.ContainsKey(hash))
            {
                checkedStates.Add(hash, node.Checked);
            }

            // Unlike expanded states, checked states are recorded for every loaded descendant,
            // whether or not its parent is expanded.
            foreach (TreeNode child in node.Nodes)
            {
                SaveCheckStatesInMem(child);
            }
        }

        private void LoadCheckStatesInMem(TreeNode node)
        {
            // Does nothing unless check boxes are shown.
            if (!CheckBoxes)
                return;

            // A hash with no saved entry sets the node to unchecked, and the same rule applies
            // through all its descendants.
            int hash = GetNodeHashCode(node);

            // If node doesn't already exists, it is a new node. all child nodes are new, too.
            node.Checked = (checkedStates.ContainsKey(hash)) && (Convert.ToBoolean(checkedStates[hash]));

            foreach (TreeNode child in node.Nodes)
            {
                LoadCheckStatesInMem(child);
            }
        }

        #endregion

        #region public support methods

        /// <summary>
        /// Return HashCode for given node
        /// (used eg for expand-states)
        /// </summary>
        /// <returns>HashCode of node, -1 if node is null or is no TreeItem</returns>
        public int GetNodeHashCode(TreeNode node)
        {
            // Returns -1 for null nodes and for nodes not tagged with a TreeItem, such as dummy
            // placeholders, so those never match a saved hash.
            int hash = -1;
            if (node != null)
            {
                if (node.Tag != null && node.Tag is TreeItem)
                {
                    var item = GetTreeItem(node);
                    if (item != null)
                    {
                        hash = item.GetHashCode();
                    }
                }
            }
            return hash;
        }

        /// <summary>
        /// Return TreeItem of given TreeNode
        /// </summary>
        public TreeItem GetTreeItem(TreeNode node)
        {
            if (node != null && node.Tag != null)
            {
                // A tag of any other type also yields null.
                return node.Tag as TreeItem;
            }
            return null;
        }

        #endregion

        #region privates methods

        /// <summary>
        /// Setting Checked raises BeforeCheck, which loads an unexpanded child's children before
        /// the recursion visits them. Checking a node therefore cascades through the whole lazy
        /// subtree. The programmatic checks do not re-cascade, because AfterCheckMethod reacts only
        /// to mouse actions.
        /// </summary>
        private static void CheckChildren(TreeNode node)
        {
            foreach (TreeNode child in node.Nodes)
            {
                child.Checked = node.Checked;
                CheckChildren(child);
            }
        }

        /// <summary>
        /// Only called for checked nodes, so every ancestor up to the root becomes checked.
        /// Unchecking never changes the parents.
        /// </summary>
        private static void CheckParents(TreeNode node)
        {
            if (node.Parent != null)
            {
                node.Parent.Checked = node.Checked;
                CheckParents(node.Parent);
            }
        }

        private void PromptTreeNodeInfos()
        {
            // Collects the selected node's text, TreeItem type, key, statement, category, node
            // types and values into one message shown on Shift+F1.
            string dbgMsg = string.Format(Properties.Resources.SqlTreeViewInformationAboutSelectedNode, Environment.NewLine);
            //++ Selected Node Infos ++
            if (SelectedNode != null)
            {
                dbgMsg += Properties.Resources.SqlTreeViewNode;
                dbgMsg += SelectedNode.Text + "\n";
            }
            else
            {
                dbgMsg += string.Format(Properties.Resources.SqlTreeViewSelectedNodeIsNull, Environment.NewLine);
            }
            //-- Selected Node Infos --

            //++ Selected Item Infos ++
            if (SelectedTreeItem != null)
            {
                dbgMsg += Properties.Resources.SqlTreeViewTreeItem;
                dbgMsg += SelectedTreeItem.GetType() + "\n";

                TreeItem item = GetTreeItem(SelectedNode);
                if (item != null)
                {
                    if (item.Key != null)
                    {
                        dbgMsg += string.Format(Properties.Resources.SqlTreeViewKey, Environment.NewLine) + item.Key;
                    }
                    if (item.Statement != null)
                    {
                        dbgMsg += string.Format(Properties.Resources.SqlTreeViewStatement, Environment.NewLine) + item.Statement.Name;
                    }
                    else
                    {
                        dbgMsg += string.Format(Properties.Resources.SqlTreeViewStatementNull, Environment.NewLine);
                    }
                    if (item.Category != null)
                    {
                        dbgMsg += string.Format(Properties.Resources.SqlTreeViewCategory, Environment.NewLine) + item.Category.Name;
                    }
                    else
                    {
                        dbgMsg += string.Format(Properties.Resources.SqlTreeViewCategoryNull, Environment.NewLine);
                    }

                    dbgMsg += string.Format(Properties.Resources.SqlTreeViewNodeTypes, Environment.NewLine);
                    foreach (TreeNodeType nodeType in item.NodeTypes)
                    {
                        dbgMsg += nodeType.Name + "\n";
                    }

                    dbgMsg += string.Format(Properties.Resources.SqlTreeViewValues, Environment.NewLine);
                    for (int i = 0; i < item.Values.Count; i++)
                    {
                        object val = item.Values[i];
                        dbgMsg += string.Format(Properties.Resources.SqlTreeViewValue, i);
                        if (val != null)
                        {
                            dbgMsg += val + "\n";
                        }
                        else
                        {
                            dbgMsg += string.Format(Properties.Resources.SqlTreeViewNULL, Environment.NewLine);
                        }
                    }
                }
            }
            else
            {
                dbgMsg += string.Format(Properties.Resources.SqlTreeViewSelectedTreeItemIsNull, Environment.NewLine);
            }
            //-- Selected Item Infos --
            MessageBox.Show(dbgMsg, Properties.Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void OpenSearchForm()
        {
            // Reads Document.IsAdminPreview, so a null Document throws here. That exception
            // reaches the callers' exception handlers.
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Properties.Resources.NoRealFunctionForAdminPreview);
                return;
            }
            // after close of search form: Cannot call Show on a Form after Close/Dispose has been invoked.
            if (searchNodeForm == null)
            {
                searchNodeForm = new SearchNodeForm(this);
            }
            
            // The form is reused across calls. If Show throws, for example on a form that was
            // already closed and disposed, a new form is created and shown.
            try
            {
                searchNodeForm.Show();
            }
            catch
            {
                searchNodeForm = new SearchNodeForm(this);
                searchNodeForm.Show();
            }
            
            searchNodeForm.BringToFront();
        }

        private void miSearch_Clicked(object sender, EventArgs e)
        {
            try
            {
                OpenSearchForm();
            }
            catch (Exception exc)
            {
                if (!exc.HandleException(this.Document, Properties.Resources.Error))
                {
                    ExceptionDialog.Dialog.ShowExceptionDialog(Parent, exc, false, true);
                }
            }
        }

        private void SaveCheckStatesInTB(TreeNode node, bool userRelevant)
        {
            // this method is recursively called for every node and subnode.
            // If the item (tree node) is checked, it will be inserted to the TB
            if (node == null)
                return;

            // Untagged nodes such as dummy placeholders are skipped together with their subtrees.
            if (node.Tag != null)
            {
                TreeItem item = GetTreeItem(node);
                if (item != null)
                {
                    // if current user is accessing this, store items as users items
                    if (userRelevant)
                    {
                        // With userRelevant, the item is stamped with the current user's id parsed
                        // as a Guid. A non-Guid UserId throws here.
                        item.UserID = new Guid(Application.UserId);
                    }

                    // Items whose group definition is not found store nothing, but their children
                    // are still visited in the else branch.
                    TreeGroupDef groupDef = Explorer.GroupDefs[item.GroupDefID];
                    if (groupDef != null)
                    {
                        // stmt can be set or null if node is category item
                        if (item.Statement != null)
                        {
                            // Statements drawing all records store no check state. The early
                            // return also skips the node's children.
                            if (item.Statement.DrawAllRecords)
                            {
                                // nor checked state saving needed, ignore item
                                return;
                            }
                        }
                        // normal state saving
                        int key = item.GetHashCode();
                        // Checked items are added once, and unchecked items are removed if
                        // present, using the item hash as the key in both cases.
                        if (node.Checked)
                        {
                            if (!groupDef.Items.Contains(key))
                            {
                                groupDef.Items.Add(item);
                            }
                        }
                        else
                        {
                            if (groupDef.Items.Contains(key))
                            {
                                groupDef.Items.Remove(key);
                            }
                        }
                        foreach (TreeNode childNode in node.Nodes)
                        {
                            SaveCheckStatesInTB(childNode, userRelevant);
                        }
                    }
                    else
                    {
                        foreach (TreeNode childNode in node.Nodes)
                        {
                            SaveCheckStatesInTB(childNode, userRelevant);
                        }
                    }
                }
            }
        }

        private void SelectTreeItem(TreeNode node)
        {
            var treeItem = GetTreeItem(node);
            if (treeItem != null)
            {
                // SelectedTBItem starts as the TreeItem. It is then replaced by the matching
                // connection collection entry for the feature class, domain, topic, topology and
                // label definition node types, and kept otherwise.
                SelectedTBItem = treeItem;

                // only go on to load object, when connection exists
                if (Connection != null && treeItem.Name != null)
                {
                    // now set object according to TreeItem
                    if (treeItem.NodeTypes.Contains("Autodesk.Map.IM.Forms.DocumentContextMenuType.AllFeatureTypes") ||
                        treeItem.NodeTypes.Contains("Autodesk.Map.IM.Forms.DocumentContextMenuType.AllFeatureTypesWithGeometry"))
                    {
                        // Table is a FeatureClass
                        SelectedTBItem = Connection.FeatureClasses[treeItem.Name];
                    }
                    else if (treeItem.NodeTypes.Contains("Autodesk.Map.IM.Forms.DocumentContextMenuType.Domain"))
                    {
                        SelectedTBItem = Connection.Domains[treeItem.Name];
                    }
                    else if (treeItem.NodeTypes.Contains("Autodesk.Map.IM.Forms.DocumentContextMenuType.Topic"))
                    {
                        SelectedTBItem = Connection.Topics[treeItem.Name];
                    }
                    else if (treeItem.NodeTypes.Contains("Autodesk.Map.IM.Forms.DocumentContextMenuType.Topology"))
                    {
                        SelectedTBItem = Connection.Topologies[treeItem.Name];
                    }
                    else if (treeItem.NodeTypes.Contains("Autodesk.Map.IM.Forms.DocumentContextMenuType.LabelDefinition"))
                    {
                        // can be labeldefinition for table or label
                        // TopobaseExplorer Document loads it's own LabelDefinition Dialog because the dialog of desktop is for symbology...
                        SelectedTBItem = Connection.LabelDefs[treeItem.Name];
                    }
                }
            }
            else
            {
                // A node without a TreeItem exposes only its text.
                SelectedTBItem = node.Text;
            }

            // Reads SelectedNode rather than the node argument, scrolling the current selection
            // into view.
            if (!SelectedNode.IsVisible)
            {
                SelectedNode.EnsureVisible();
            }
        }

        /// <summary>
        /// Check if the given tree item is a table tree item.
        /// </summary>
        /// <param name="treeItem">Tree item to check.</param>
        /// <returns>True if item is a table tree item.</returns>
        private static bool IsTableTreeItem(TreeItem treeItem)
        {
            // An item counts as a table when any of its node type names equals the full name of
            // Table, ignoring case.
            var typeName = typeof(Table).FullName;
            foreach (TreeNodeType nodeType in treeItem.NodeTypes)
            {
                if (string.Equals(nodeType.Name, typeName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// RootNode - the treeview's rootnode
        /// </summary>
        public TreeNode RootNode
        {
            get
            {
                return rootNode;
            }
        }

        /// <summary>
        /// Application Object to communicate with the Desktop Application
        /// </summary>
        public Application Application
        {
            get
            {
                // An explicit application wins. Otherwise the document's application object is
                // used, and without either the result is null.
                if (application != null)
                {
                    return application;
                }
                if (Document != null)
                {
                    return Document.ApplicationObject;
                }
                return null;
            }
            set
            {
                application = value;
                // Reads the property, not the field, so assigning null still loads the image list
                // when a document supplies an application.
                if (Application != null)
                {
                    ImageList = TiffImageListProvider.GetImageList(this.IsThemeSupportable);
                }
            }
        }

        /// <summary>
        /// The topobase document to which this control is attached to
        /// It is used to get the connection and the workspace and for the menu manager.
        /// </summary>
        public Document Document
        {
            get { return document; }
            set
            {
                // AfterCheck is detached before being reattached below, so setting Document
                // repeatedly never adds a second handler. Both steps are skipped when the Client
                // product is running.
                if (ProductInfo.CurrentlyRunning != Product.Client)
                {
                    this.AfterCheck -= AfterCheckMethod;
                }

                // unregistering throtttle event handler
                if (document != null)
                {
                    // Handlers are removed from the old document's explorer before the new
                    // document replaces it.
                    document.Connection.TreeExplorer.Groups.AfterUpdate -= GroupAfterUpdated;
                    document.Connection.TreeExplorer.Definitions.AfterRemove -= Definitions_Removed;
                }

                // Clearing Connection first unhooks MetaTablesLoaded from the old connection. The
                // new document's connection is hooked afterwards.
                this.Connection = null;

                document = value;
                if (document != null)
                {
                    this.Connection = document.Connection;
                    ImageList = TiffImageListProvider.GetImageList(this.IsThemeSupportable);
                }

                if (ProductInfo.CurrentlyRunning != Product.Client)
                {
                    this.AfterCheck += AfterCheckMethod;
                }

                // registering throtttle event handler
                if (document != null)
                {
                    // A group update or definition removal on the new document's explorer triggers
                    // a refresh through the handlers below.
                    document.Connection.TreeExplorer.Groups.AfterUpdate += GroupAfterUpdated;
                    document.Connection.TreeExplorer.Definitions.AfterRemove += Definitions_Removed;
                }
            }
        }

        /// <summary>
        /// Explorer object, connected to this treeview. only read access
        /// Get explorer from connection
        /// </summary>
        public TreeExplorer Explorer
        {
            get
            {
                // Null without a connection. RefreshTree and DrawChildren dereference it, so they
                // need a Connection or a Document.
                if (Connection != null)
                {
                    return Connection.TreeExplorer;
                }
                return null;
            }
        }

        /// <summary>
        /// List of TreeDefinitions.
        /// </summary>
        public ArrayList Definitions { get; private set; }

        /// <summary>
        /// Selected treegroup
        /// </summary>
        public TreeGroup SelectedGroup
        {
            get { return (selectedGroup); }
            set
            {
                // Clearing the cache makes WhereClauses fetch the new group's clauses on its next
                // read. The tree itself is not refreshed here.
                selectedGroup = value;
                whereClauses = null; // will be recalculated next time it is accessed.
            }
        }

        /// <summary>
        /// The database connection to which this control is attached to
        /// </summary>
        public TBConnection Connection
        {
            get
            {
                if (connection != null)
                {
                    return connection;
                }
                if (Document != null)
                {
                    return Document.Connection;
                }
                return null;
            }
            set
            {
                // The handler is moved from the old connection to the new one. Assigning the same
                // connection twice leaves exactly one subscription.
                if (connection != null)
                {
                    connection.MetaTablesLoaded -= Connection_MetaTablesLoaded;
                }
                connection = value;
                if (connection != null)
                {
                    connection.MetaTablesLoaded += Connection_MetaTablesLoaded;
                }
            }
        }

        /// <summary>
        /// TreeItem of the currently selected node
        /// </summary>
        public TreeItem SelectedTreeItem
        {
            get
            {
                return GetTreeItem(SelectedNode);
            }
            set
            {
                if (value != null)
                {
                    // Looks the node up by the value's hash code. If no node matches, SelectedNode
                    // becomes null and the selection is cleared. A null value leaves the selection
                    // unchanged.
                    TreeNode node = GetNode(RootNode, value.GetHashCode());
                    SelectedNode = node;
                }
            }
        }

        /// <summary>
        /// The Topobase Database Object (Table, Domain, Topic, Topology, Action or Treegroup)
        /// which was stored in the tag object by the initialisation-method
        /// </summary>
        public object SelectedTBItem { get; private set; }

        /// <summary>
        /// allow/prevent show default modul context menu
        /// </summary>
        public bool ShowDefaultContextMenu { get; set; }

        /// <summary>
        /// allow/prevent show default modul Search menu
        /// </summary>
        public bool ShowDefaultSearchMenu { get; set; }

        /// <summary>
        /// Gets or sets a boolean value which specifies whether the topology meta tables will be reloaded 
        /// before the tree refresh.
        /// </summary>
        public bool ReloadMetaTablesBeforeRefresh { get; set; }

        /// <summary>
        /// RefreshTreeAfterMetaTablesLoaded determines whether the treeview refreshes when 
        /// the MetaTablesLoaded event occurs in the TBConnection.
        /// </summary>
        [Browsable(true),
        Description("Gets or sets whether the tree view is updated after the meta tables are loaded."),
        DefaultValue(true),
        Localizable(true)]
        public bool RefreshTreeAfterMetaTablesLoaded
        {
            get
            {
                return refreshTreeAfterMetaTablesLoaded;
            }
            set
            {
                refreshTreeAfterMetaTablesLoaded = value;
            }
        }

        /// <summary>
        /// InRefresh is true while the treeview is refreshing, otherwise false.
        /// </summary>
        public bool InRefresh { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether Where Clauses are 
        /// displayed in the TreeView when present/defined
        /// </summary>
        public bool ShowWhereClauses { get; set; }

        /// <summary>
        /// Get the where clauses from the current container and the currently selected treegroup.
        /// </summary>
        public Hashtable WhereClauses
        {
            get
            {
                // Without a selected group the cache is an empty table. Otherwise it holds the
                // group's clauses, so every lookup afterwards reads memory only.
                if (whereClauses == null)
                {
                    whereClauses = new Hashtable();
                    if (SelectedGroup != null)
                    {
                        whereClauses = SelectedGroup.GetWhereClauses();
                    }
                }

                return whereClauses;
            }
        }

        /// <summary>
        /// If CheckParentsChildren is true (default = true), all child nodes are checked state while parent is checked state
        /// </summary>
        public bool CheckParentsChildren { get; set; }

        /// <summary>
        /// Returns true if current user access is on this control, otherwise false.
        /// Will be set within RefreshTree by CheckStateInTb
        /// </summary>
        public bool UserRelevant { get; set; }

        #endregion

        #region Events Handling

        private void GroupAfterUpdated(object sender, MetaDataList<TreeGroup>.MetaTableEventArgs e)
        {
            if (SelectedGroup != null)
            {
                // Only updates to the group currently shown trigger a rebuild.
                if (e.Entry.ID == SelectedGroup.ID)
                {
                    RefreshTree();
                }
            }
        }

        // Events throttling group updates.
        private void GroupItemsUpdated(object sender, GroupEventArgs e)
        {
            if (SelectedGroup != null)
            {
                // Same rule as GroupAfterUpdated, for item updates, such as the notification
                // raised at the end of UpdateCheckStates.
                if (e.Group.ID == SelectedGroup.ID)
                {
                    RefreshTree();
                }
            }
        }

        private void Definitions_Removed(object sender, MetaDataList<TreeDefinition>.MetaTableEventArgs e)
        {
            // Refreshes when the removed definition was listed or any group is selected. Removing
            // an unlisted entry from the ArrayList does nothing.
            if (Definitions.Contains(e.Entry) || SelectedGroup != null)
            {
                Definitions.Remove(e.Entry);
                RefreshTree();
            }
        }

        private void AfterCheckMethod(object sender, TreeViewEventArgs e)
        {
            try
            {
                if (CheckParentsChildren && e.Node != null)
                {
                    // Only mouse clicks cascade. The checks set by CheckChildren and CheckParents
                    // arrive with another action and stop here, which prevents repeated cascades.
                    if (e.Action == TreeViewAction.ByMouse)
                    {
                        // A new user check allows DrawChildren to show its recursion warning
                        // again.
                        recursiveErrFlag = false;
                        CheckChildren(e.Node);

                        if (e.Node.Checked)
                        {
                            CheckParents(e.Node);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (!ex.HandleException(this.Document, Properties.Resources.Error))
                {
                    ExceptionDialog.Dialog.ShowExceptionDialog(Parent, ex, false, true);
                }
            }
        }

        /// <summary>
        /// Summary for the ContextMenuEventHandler delegate
        /// </summary>
        public delegate void ContextMenuEventHandler(object sender, ContextMenuEventArgs e);

        #region Own Events

        /// <summary>
        /// Fire the ContextMenuPopUp event
        /// </summary>
        protected virtual void OnContextMenuPopUp(ContextMenuEventArgs e)
        {
            // The handler is invoked synchronously, so changes subscribers make to the strip are
            // visible to MouseUp when this returns.
            if (ContextMenuPopUp != null)
            {
                ContextMenuPopUp(this, e);
            }
        }

        #endregion

        #endregion

        #region Control Virtual Methods Overwritten

        protected override void Dispose(bool disposing)
        {
            // A second Dispose call goes straight to the base, so handlers are not unhooked twice.
            if (IsDisposed)
            {
                base.Dispose(disposing);
                return;
            }

            try
            {
                if (disposing)
                {
                    if (ProductInfo.CurrentlyRunning != Product.Client)
                    {
                        AfterCheck -= AfterCheckMethod;
                    }
                    if (Connection != null)
                    {
                        // Unhooks the explorer and metadata handlers through the current
                        // Connection before the control goes away.
                        Connection.TreeExplorer.Groups.ItemsUpdated -= GroupItemsUpdated;
                        Connection.TreeExplorer.Definitions.AfterRemove -= Definitions_Removed;
                        Connection.MetaTablesLoaded -= Connection_MetaTablesLoaded;
                    }

                    if (checkedStates != null)
                    {
                        checkedStates.Clear();
                    }

                    if (expandedStates != null)
                    {
                        expandedStates.Clear();
                    }

                    if (parentCategories != null)
                    {
                        parentCategories.Clear();
                    }

                    // dispose images
                    ImageList = null;
                }
            }
            finally
            {
                // The base disposal runs even if unhooking throws.
                base.Dispose(disposing);
            }
        }

        protected override void CreateHandle()
        {
            // Skips native window creation for a disposed control.
            if (!IsDisposed)
            {
                base.CreateHandle();
            }
        }

        protected override void RefreshImageList()
        {
            // Reloads the image list for the current theme setting.
            ImageList = TiffImageListProvider.GetImageList(this.IsThemeSupportable);
        }
        #endregion
    }
}
