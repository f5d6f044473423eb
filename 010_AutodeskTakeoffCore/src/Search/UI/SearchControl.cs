/*
 * Searches the active project's entity tree and document list for a substring, builds a
 * SearchResult from the matches and shows it as a one-level tree under a root node. Each node's
 * Tag carries an EntityDetail, a DocumentDetail or, on the root, the SearchResult itself.
 * Selecting a node with an EntityDetail fills and shows the one result panel that fits the
 * entity's type and hides the other two. The three panels reach this control through their
 * searchControl field, and all of them are hidden whenever a new result is shown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Common.Interfaces.Documents;

namespace Autodesk.Takeoff.Core.Search.UI
{
    /// <summary>
    /// The search palette's control (the core's SearchControl, run by SearchCommand): finds the
    /// project's entities whose name holds the searched text, lists them under the result's name,
    /// and shows the group, object or instance result panel for the entity picked in the list.
    /// </summary>
    public class SearchControl : UserControl, ITakeoffSearch
    {
        private readonly ITakeoffInstance mTakeoffInstance;
        /// <summary>
        /// Made once and passed to SearchResult.Create on every search, so every result this
        /// control makes shares it.
        /// </summary>
        private readonly SearchResultRootNodeExpanded mRootNodeExpanded = SearchResultRootNodeExpanded.Create();
        private readonly TreeView mResultTree = new TreeView();
        private readonly SearchGroupResultPanel mGroupPanel;
        private readonly SearchObjectResultPanel mObjectPanel;
        private readonly SearchInstanceResultPanel mInstancePanel;

        public SearchControl(ITakeoffInstance takeoffInstance)
        {
            mTakeoffInstance = takeoffInstance;

            mGroupPanel = new SearchGroupResultPanel(takeoffInstance);
            // Each panel gets a reference back to this control and starts docked at the bottom and
            // hidden; only AfterSelect shows one.
            mGroupPanel.searchControl = this;
            mGroupPanel.Dock = DockStyle.Bottom;
            mGroupPanel.Visible = false;

            mObjectPanel = new SearchObjectResultPanel(takeoffInstance);
            mObjectPanel.searchControl = this;
            mObjectPanel.Dock = DockStyle.Bottom;
            mObjectPanel.Visible = false;

            mInstancePanel = new SearchInstanceResultPanel(takeoffInstance);
            mInstancePanel.searchControl = this;
            mInstancePanel.Dock = DockStyle.Bottom;
            mInstancePanel.Visible = false;

            mResultTree.Dock = DockStyle.Fill;
            mResultTree.HideSelection = false;
            mResultTree.AfterSelect += new TreeViewEventHandler(mResultTree_AfterSelect);

            // The tree is added first, so it is docked last and fills the space that the
            // bottom-docked panels leave.
            Controls.Add(mResultTree);
            Controls.Add(mGroupPanel);
            Controls.Add(mObjectPanel);
            Controls.Add(mInstancePanel);
        }

        /// <summary>
        /// The instance the result panels run their commands on.
        /// </summary>
        public ITakeoffInstance TakeoffInstance
        {
            get { return mTakeoffInstance; }
        }

        /// <summary>
        /// Searches the active project's entity tree (the root left out) for names holding the
        /// text, case aside, and lists them: groups, then items, then takeoff objects, then the
        /// documents whose title holds it. Without an open project nothing is searched and false
        /// is returned.
        /// </summary>
        public bool Search(string field)
        {
            // An empty field or a missing project returns false before the tree is touched, so the
            // last result stays on screen.
            if (string.IsNullOrEmpty(field) || mTakeoffInstance.ActiveProject == null)
            {
                return false;
            }

            List<ITakeoffEntity> found = new List<ITakeoffEntity>();
            CollectMatches(mTakeoffInstance.ActiveProject.EntityProcessor.RootEntity, field, found);
            List<IDocumentElement> documents = new List<IDocumentElement>();
            IDocumentManager documentManager = mTakeoffInstance.ActiveProject.DocumentManager;
            if (documentManager != null)
            {
                CollectDocuments(documentManager.Elements, field, documents);
            }

            // No comparison results are searched, so an empty list is passed.
            SearchResult result = SearchResult.Create(field, found, documents, new List<IComparisonResult>(), mRootNodeExpanded);
            ShowResult(result);
            return true;
        }

        /// <summary>
        /// Tests every descendant of parent, depth first, and recurses into each child whether or
        /// not it matched. A match inside an unmatched group is therefore still found; for example,
        /// the field "wall" matches a child named "Exterior Wall". A child with a null name is not
        /// listed, but its children are still searched.
        /// </summary>
        private static void CollectMatches(ITakeoffEntity parent, string field, IList<ITakeoffEntity> found)
        {
            if (parent == null)
            {
                return;
            }
            foreach (ITakeoffEntity child in parent.Children)
            {
                if (child.Name != null && child.Name.IndexOf(field, StringComparison.CurrentCultureIgnoreCase) >= 0)
                {
                    found.Add(child);
                }
                CollectMatches(child, field, found);
            }
        }

        /// <summary>
        /// The project's documents (sheets, models, reports, folders and what folders hold) whose
        /// title holds the text, case aside.
        /// </summary>
        private static void CollectDocuments(IEnumerable<IDocumentElement> elements, string field, IList<IDocumentElement> found)
        {
            if (elements == null)
            {
                return;
            }
            foreach (IDocumentElement element in elements)
            {
                if (element.Title != null && element.Title.IndexOf(field, StringComparison.CurrentCultureIgnoreCase) >= 0)
                {
                    found.Add(element);
                }
                // Only folders are descended into. A folder whose title matches is listed, and its
                // contents are searched as well.
                IFolder folder = element as IFolder;
                if (folder != null)
                {
                    CollectDocuments(folder.Children, field, found);
                }
            }
        }

        private void ShowResult(SearchResult result)
        {
            // The panels show entities of the old result, so they are hidden before the tree is
            // replaced.
            mGroupPanel.Visible = false;
            mObjectPanel.Visible = false;
            mInstancePanel.Visible = false;

            // BeginUpdate and EndUpdate keep the tree from redrawing once for each added node.
            mResultTree.BeginUpdate();
            mResultTree.Nodes.Clear();
            TreeNode resultNode = mResultTree.Nodes.Add(result.Name);
            resultNode.Tag = result;
            AddEntityNodes(resultNode, result.SearchGroups, result.SearchField);
            AddEntityNodes(resultNode, result.SearchObjects, result.SearchField);
            AddEntityNodes(resultNode, result.SearchInstances, result.SearchField);
            foreach (IDocumentElement document in result.SearchDocuments)
            {
                DocumentDetail detail = new DocumentDetail(document, result.SearchField);
                // The tag is a DocumentDetail rather than an EntityDetail, so AfterSelect finds no
                // entity on these nodes.
                resultNode.Nodes.Add(detail.Name).Tag = detail;
            }
            // Only the root is expanded; the match nodes have no children of their own.
            resultNode.Expand();
            mResultTree.EndUpdate();
        }

        private static void AddEntityNodes(TreeNode parentNode, IEnumerable<ITakeoffEntity> entities, string field)
        {
            foreach (ITakeoffEntity entity in entities)
            {
                EntityDetail detail = new EntityDetail(entity, field);
                TreeNode node = parentNode.Nodes.Add(detail.Name);
                node.Tag = detail;
            }
        }

        private void mResultTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The root node's SearchResult and the documents' DocumentDetail both give a null
            // entity here, so selecting them hides every panel.
            EntityDetail detail = e.Node == null ? null : e.Node.Tag as EntityDetail;
            ITakeoffEntity entity = detail == null ? null : detail.TakeoffEntity;

            // Checked in the order group, item, object, so an entity implementing more than one of
            // these gets only the first fitting panel. Note that ITakeoffItem goes to mObjectPanel
            // and ITakeoffObject goes to mInstancePanel.
            bool isGroup = entity is ITakeoffGroup;
            bool isItem = !isGroup && entity is ITakeoffItem;
            bool isInstance = !isGroup && !isItem && entity is ITakeoffObject;
            if (isGroup)
            {
                mGroupPanel.PopulatePanel(entity);
            }
            else if (isItem)
            {
                mObjectPanel.PopulatePanel(entity);
            }
            else if (isInstance)
            {
                mInstancePanel.PopulatePanel(entity);
            }
            // Visibility is set after PopulatePanel, so a panel is filled before it shows; the
            // other two panels are hidden.
            mGroupPanel.Visible = isGroup;
            mObjectPanel.Visible = isItem;
            mInstancePanel.Visible = isInstance;
        }
    }
}
