/*
 * Wraps a document tree node as a search result. The constructor takes the node's Title as the
 * display name and keeps the search field text. Both are exposed as read-only properties, except
 * Name, which callers may overwrite.
 */
using Autodesk.Takeoff.Common.Interfaces.Documents;

namespace Autodesk.Takeoff.Core.Search.UI
{
    public class DocumentDetail : SearchData
    {
        #region Constructor

        public DocumentDetail(IDocumentElement treeNode, string searchField)
        {
            // A null node leaves TreeNode and Name null, but the search field is still stored.
            if (treeNode != null)
            {
                mATreeNode = treeNode;
                mName = treeNode.Title;
            }

            mSearchField = searchField;
        }
        #endregion

        #region Public Properties

        public IDocumentElement TreeNode
        {
            get { return mATreeNode; }
        }

        public override string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        public override string SearchField
        {
            get { return mSearchField; }
        }
        #endregion

        #region Private Members

        private IDocumentElement mATreeNode;
        private string mName;
        private string mSearchField;
        #endregion
    }
}
