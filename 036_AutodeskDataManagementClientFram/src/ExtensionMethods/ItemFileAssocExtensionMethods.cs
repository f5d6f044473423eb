using Autodesk.Connectivity.WebServices;
using System.Collections.Generic;

namespace Autodesk.DataManagement.Client.Framework.Vault.ExtensionMethods
{
    /// <summary>
    /// Extension methods for any array of WebService ItemFileAssoc objects
    /// </summary>
    internal static class ItemFileAssocExtensionMethods
    {
        /// <summary>
        /// Gets an array of distinct file ids from an array of item file associations
        /// </summary>
        /// <param name="itemFileAssocs"></param>
        /// <returns></returns>
        public static HashSet<long> DistinctFileIterationIds(this ItemFileAssoc[] itemFileAssocs)
        {
            // A null or empty array gives an empty set. Only the child file id of each link is
            // kept.
            var uniqueIds = new HashSet<long>();
            if (itemFileAssocs != null && itemFileAssocs.Length > 0)
            {
                foreach (var fileAssoc in itemFileAssocs)
                {
                    uniqueIds.Add(fileAssoc.CldFileId);
                }
            }
            return uniqueIds;
        }
    }
}
