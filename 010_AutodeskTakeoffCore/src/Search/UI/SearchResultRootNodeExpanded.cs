/*
 * Carries five expanded/collapsed flags for the search result tree's root nodes (documents,
 * groups, objects, instances, comparisons). SearchResult.Create reads them once and copies them.
 */
using System.Windows.Forms;

namespace Autodesk.Takeoff.Core.Search.UI
{
    public class SearchResultRootNodeExpanded
    {
        #region Field

        private bool mDocumentsExpanded;
        private bool mGroupsExpanded;
        private bool mObjectsExpanded;
        private bool mInstancesExpanded;
        private bool mComparisonsExpanded;

        #endregion // Field

        #region Interface

        /// <summary>
        /// The fields are left at their defaults, so every flag starts false until a caller sets
        /// it.
        /// </summary>
        public static SearchResultRootNodeExpanded Create()
        {
            return new SearchResultRootNodeExpanded();
        }

        public bool DocumentsExpanded
        {
            get { return mDocumentsExpanded; }
            set { mDocumentsExpanded = value; }
        }

        public bool GroupsExpanded
        {
            get { return mGroupsExpanded; }
            set { mGroupsExpanded = value; }
        }

        public bool ObjectsExpanded
        {
            get { return mObjectsExpanded; }
            set { mObjectsExpanded = value; }
        }

        public bool InstancesExpanded
        {
            get { return mInstancesExpanded; }
            set { mInstancesExpanded = value; }
        }

        public bool ComparisonsExpanded
        {
            get { return mComparisonsExpanded; }
            set { mComparisonsExpanded = value; }
        }

        #endregion // Interface
    }
}
