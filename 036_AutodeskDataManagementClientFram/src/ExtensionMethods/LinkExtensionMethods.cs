using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using System.Collections.Generic;

namespace Autodesk.DataManagement.Client.Framework.Vault.ExtensionMethods
{
    /// <summary>
    /// Extension methods for any enumerable list of Link objects
    /// </summary>
    internal static class LinkExtensionMethods
    {
        /// <summary>
        /// Gets the distinct target ids of an enumerable set of links
        /// </summary>
        /// <param name="entityClassFilter">A string containing an entity class id that can optionally be used as filter. Pass a null reference to get all links</param>
        /// <returns>An enumerable object with target ids of the connection</returns>
        public static IEnumerable<long> GetUniqueTargetIds(this IEnumerable<Link> links, string entityClassFilter)
        {
            // Duplicate target ids are merged by the set. A null links sequence gives an empty
            // result.
            var targetIds = new HashSet<long>();
            if (links != null)
            {
                foreach (var link in links)
                {
                    // Only add unique values whose target entity class matches the filter (if one is given)
                    if (string.IsNullOrEmpty(entityClassFilter) || link.TargetEntityClassId.Equals(entityClassFilter))
                    {
                        targetIds.Add(link.TargetId);
                    }
                }
            }
            return targetIds;
        }
    }
}
