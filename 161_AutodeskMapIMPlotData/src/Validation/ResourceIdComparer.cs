using System.Collections.Generic;

namespace Autodesk.Map.IM.Plot.Data.Validation
{
    /// <summary>
    /// Compares resource ids case-insensitively, treating backslash and slash as the same
    /// separator; for example "A\b" equals "a/B".
    /// </summary>
    internal class ResourceIdComparer : IEqualityComparer<string>
    {
        private static ResourceIdComparer comparer;

        /// <summary>
        /// Initializes static fields of the ResourceIdComparer class
        /// </summary>
        static ResourceIdComparer()
        {
            comparer = new ResourceIdComparer();
        }

        /// <summary>
        /// Prevents a default instance of the ResourceIdComparer class from being created.
        /// </summary>        
        private ResourceIdComparer()
        {
        }

        /// <summary>
        /// Gets the ResourceIdComparer instance.
        /// </summary>
        public static ResourceIdComparer Instance
        {
            get { return comparer; }
        }


        #region IComparer Members

        /// <summary>
        /// Determines whether the specified objects are equal.
        /// </summary>
        /// <param name="firstResourceId">The first object of type object to compare</param>
        /// <param name="secondResourceId">The second object of type object to compare</param>
        /// <returns>true if the specified objects are equal; otherwise, false</returns>
        public bool Equals(string firstResourceId, string secondResourceId)
        {
            // A null or empty id never equals anything, not even another empty id.
            if ( string.IsNullOrEmpty(firstResourceId) || string.IsNullOrEmpty( secondResourceId ))
            {
                    return false;
            }

            // A quick reject; the formatting below keeps length, so unequal lengths cannot match.
            if (firstResourceId.Length != secondResourceId.Length)
            {
                return false;
            }

            return GetFormatedResourceId(firstResourceId).Equals(GetFormatedResourceId(secondResourceId));
        }

        /// <summary>
        /// Gets the hash code for the specified object.
        /// </summary>
        /// <param name="resourceId">The Object for which a hash code is to be returned</param>
        /// <returns>A hash code for the specified object.</returns>
        public int GetHashCode(string resourceId)
        {
            // A null id throws here, unlike Equals, which returns false for it.
            return GetFormatedResourceId(resourceId).GetHashCode();
        }

        #endregion

        private string GetFormatedResourceId(string resourceId)
        {
            // The invariant upper case keeps the comparison independent of the current culture.
            return resourceId.Replace("\\", "/").ToUpperInvariant();            
        }
    }
}
