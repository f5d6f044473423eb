/*
 * Holds a fixed snapshot of which of five search-result root categories (documents, groups,
 * objects, instances, comparisons) are expanded. The flags are set only through the constructor
 * and compared field by field, so two snapshots are equal only when all five flags agree.
 */
using System;

namespace Autodesk.Takeoff.Core.Search.UI
{
    /// <summary>
    /// Because this is a struct, a default instance has all five flags false.
    /// </summary>
    public struct SearchResultRootNodeExpanded
    {
        bool mDocumentsExpanded;
        public bool DocumentsExpanded
        {
            get { return mDocumentsExpanded; }
        }

        bool mGroupsExpanded;
        public bool GroupsExpanded
        {
            get { return mGroupsExpanded; }
        }

        bool mObjectsExpanded;
        public bool ObjectsExpanded
        {
            get { return mObjectsExpanded; }
        }

        bool mInstancesExpanded;
        public bool InstancesExpanded
        {
            get { return mInstancesExpanded; }
        }

        bool mComparisonsExpanded;
        public bool ComparisonsExpanded
        {
            get { return mComparisonsExpanded; }
        }

        /// <summary>
        /// All five parameters are bools, so swapping two arguments still compiles; note that
        /// objects comes before instances.
        /// </summary>
        public SearchResultRootNodeExpanded(bool documentsExpanded, bool groupsExpanded, bool objectsExpanded,bool instancesExpanded, bool comparisonsExpanded)
        {
            mDocumentsExpanded = documentsExpanded;
            mGroupsExpanded = groupsExpanded;
            mObjectsExpanded = objectsExpanded;
            mInstancesExpanded = instancesExpanded;
            mComparisonsExpanded = comparisonsExpanded;
        }

        public override bool Equals(object obj)
        {
            // Any other type, including null, is unequal, while a boxed instance of this struct
            // passes the check.
            if (!(obj is SearchResultRootNodeExpanded))
                return false;

            SearchResultRootNodeExpanded lObj = ((SearchResultRootNodeExpanded)obj);
            if (lObj.mDocumentsExpanded != mDocumentsExpanded)
                return false;

            if (lObj.mGroupsExpanded != mGroupsExpanded)
                return false;

            if (lObj.mInstancesExpanded != mInstancesExpanded)
                return false;

            if (lObj.mObjectsExpanded != mObjectsExpanded)
                return false;

            if (lObj.mComparisonsExpanded != mComparisonsExpanded)
                return false;

            return true;
        }
        public override int GetHashCode()
        {
            // Defers to ValueType's default hash, which is computed from the field values, so
            // equal snapshots hash alike.
            return base.GetHashCode();
        }
        public static bool operator ==(SearchResultRootNodeExpanded left, SearchResultRootNodeExpanded right)
        {
            // Boxes right and reuses Equals, which keeps == consistent with Equals; != simply
            // negates this result.
            return left.Equals((object)right);
        }
        public static bool operator !=(SearchResultRootNodeExpanded left, SearchResultRootNodeExpanded right)
        {
            return !(left == right);
        }
    }
}
