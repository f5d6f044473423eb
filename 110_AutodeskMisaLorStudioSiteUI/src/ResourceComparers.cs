using System.Collections.Generic;
using System.Collections;

namespace Autodesk.MisaLor.Studio.Site.UI
{
    /// <summary>
    /// A custom comparer to use when sorting ResourceInfo objects
    /// </summary>
    internal class ResourceInfoComparer : IComparer
    {
        private bool sortByType;

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceInfoComparer"/> class.
        /// </summary>
        /// <param name="sortByType">if set to <c>true</c> [sort by type].</param>
        public ResourceInfoComparer(bool sortByType)
        {
            this.sortByType = sortByType;
        }

        /// <summary>
        /// Compares two ResourceInfo objects lexically by name or by type, then by name
        /// </summary>
        /// <param name="object0">The object0.</param>
        /// <param name="object1">The object1.</param>
        /// <returns></returns>
        public int Compare(object object0, object object1)
        {
            // Type order is the numeric order of the ResourceType values; the other key only
            // breaks ties, so resources that match on both compare as equal.
            int val = 0;
            ResourceInfo res0 = object0 as ResourceInfo;
            ResourceInfo res1 = object1 as ResourceInfo;

            if (sortByType)
            {
                // Only the sign of the difference matters. For types 2 and 5 the result is -3, so
                // the lower enum value sorts first.
                val = (int)res0.ResourceType - (int)res1.ResourceType;
                if (val == 0)
                    val = string.Compare(res0.Name, res1.Name);
            }
            else
            {
                // string.Compare here uses the current culture, so name order can change with the
                // machine's locale.
                val = string.Compare(res0.Name, res1.Name);
                if (val == 0)
                    val = (int)res0.ResourceType - (int)res1.ResourceType;
            }

            return val;
        }
    }

    /// <summary>
    /// A custom comparer to use when sorting FolderInfo objects
    /// </summary>
    internal class FolderInfoComparer : IComparer
    {
        public FolderInfoComparer()
        {
        }

        /// <summary>
        /// Compares two FolderInfo objects lexically by name
        /// </summary>
        /// <param name="object0">The object0.</param>
        /// <param name="object1">The object1.</param>
        /// <returns></returns>
        public int Compare(object object0, object object1)
        {
            int val = 0;
            FolderInfo res0 = object0 as FolderInfo;
            FolderInfo res1 = object1 as FolderInfo;

            // Folders are ordered by name alone, so two folders with the same name compare as
            // equal.
            val = string.Compare(res0.Name, res1.Name);

            return val;
        }
    }
}
