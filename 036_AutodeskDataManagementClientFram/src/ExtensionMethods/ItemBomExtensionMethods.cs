using System;
using Autodesk.Connectivity.WebServices;
using Autodesk.Connectivity.WebServicesTools;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Internal.ExtensionMethods;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.DataManagement.Client.Framework.Vault.ExtensionMethods
{
    /// <summary>
    /// Extension methods for the ItemBom object
    /// </summary>
    internal static class ItemBomExtensionMethods
    {
        /// <summary>
        /// Returns every descendant of the given iteration in the BOM, not only direct children.
        /// Revisions are built from the BOM's own revision array, so a child id missing from that
        /// array is silently dropped.
        /// </summary>
        public static List<ItemRevision> GetAllChildLinks(this ItemBOM itemBom, Connection vltConn, long parentItemIterationId)
        {
            var result = new List<ItemRevision>();

            // get all the children ids
            var childIterDeps = new List<ItemAssoc>();
            GetAllChildLinks(itemBom, parentItemIterationId, childIterDeps);
            var childIds = childIterDeps.ConvertAll(itemIterDep => itemIterDep.CldItemID);

            // Skips building ItemRevision wrappers when there are no children at all.
            if (childIds.Count() > 0)
            {
                // return the item revision if it is contained in the child ids
                var children = GetItemRevisions(itemBom, vltConn).Where(itemRev => childIds.Contains(itemRev.EntityIterationId));
                result.AddRange(children);
            }

            return result;
        }

        /// <summary>
        /// Depth-first walk over the association list. The Contains check on the shared list stops
        /// a repeated association from being walked twice, which also keeps a cyclic BOM from
        /// recursing forever. The list is rebuilt from the BOM on every call, so the cost grows
        /// with depth times association count.
        /// </summary>
        private static void GetAllChildLinks(this ItemBOM itemBom, long parentItemIterationId, List<ItemAssoc> children)
        {
            var itemIterationDeps = GetItemIterationDependencies(itemBom);

            // for each of the dependencies
            foreach (var itemIterDep in itemIterationDeps)
            {
                // if the dep parent item is the parent item and it has not already been added
                // recursively call this method to get all the child links for each of the children
                if (parentItemIterationId == itemIterDep.ParItemID && !(children.Contains(itemIterDep)))
                {
                    children.Add(itemIterDep);
                    GetAllChildLinks(itemBom, itemIterDep.CldItemID, children);
                }
            }
        }

        #region Convertors

        /// <summary>
        /// A null BOM or a null association array both give an empty list, so callers never need to
        /// null-check.
        /// </summary>
        public static List<ItemAssoc> GetItemIterationDependencies(this ItemBOM itemBom)
        {
            var result = new List<ItemAssoc>();
            if (itemBom != null && itemBom.ItemAssocArray != null)
            {
                result.AddRange(itemBom.ItemAssocArray);
            }
            return result;
        }

        /// <param name="vltConn">This makes the return type a bit leaky in that webservice access is needed </param>
        private static List<ItemRevision> GetItemRevisions(this ItemBOM itemBom, Connection vltConn)
        {
            var result = new List<ItemRevision>();
            // A null BOM or a null revision array gives an empty list. Each entry is wrapped with
            // the connection, so the result needs live web service access.
            if (itemBom != null && itemBom.ItemRevArray != null)
            {
                for (int i = 0; i < itemBom.ItemRevArray.Length; i++)
                {
                    result.Add(new ItemRevision(vltConn, itemBom.ItemRevArray[i]));
                }
            }
            return result;
        }

        #endregion Convertors
    }
}
