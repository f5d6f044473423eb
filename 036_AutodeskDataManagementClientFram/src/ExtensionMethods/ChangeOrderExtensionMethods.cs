/*
 * Turns change order selections into associated file and item ids, or into loaded FileIteration
 * and ItemRevision objects, by calling the ChangeOrderService association query with the entity
 * class "FILE" or "ITEM". GetChangeOrderIds picks out the change order ids, which can then be
 * passed to GetFilesAssociatedWithChangeOrders or GetItemsAssociatedWithChangeOrders on the same
 * connection. For a single ChangeOrder, GetAssociatedFiles and GetAssociatedItems share the
 * private getAssociationIds helper and then load the entities through that change order's own
 * VaultConnection. Each service is reached through GetWebServiceManagerOrThrow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Internal.ExtensionMethods;

namespace Autodesk.DataManagement.Client.Framework.Vault.ExtensionMethods
{
    using ChangeOrder = Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.ChangeOrder;
    internal static class ChangeOrderExtensionMethods
    {
         /// <summary>
        /// Get change order Ids for selection entities
        /// </summary>
        /// <param name="entities"> selection entities</param>
        /// <returns> Change Order Id array </returns>
        public static long[] GetChangeOrderIds(this IEnumerable<IEntity> entities)
        {
            // The set keeps each master id only once, so selecting two change orders with master
            // id 7 yields [7]. The array's order follows the set's enumeration, not the selection
            // order.
            var result = new HashSet<long>();
            foreach (var entity in entities)
            {
                // The "as" cast gives null for any other entity type, so those entities are
                // skipped.
                var itemRevision = entity as ChangeOrder;
                if(itemRevision != null && !result.Contains(itemRevision.EntityMasterId))
                {
                    result.Add(itemRevision.EntityMasterId);
                }
            }
            return result.ToArray();
        }

         /// <summary>
        /// Get files associated with change orders
        /// </summary>
        /// <param name="coIds">Change Order Ids array</param>
        /// <param name="vltConn">Current vault connection</param>
        public static IEnumerable<long> GetFilesAssociatedWithChangeOrders(this long[] coIds, Connection vltConn)
        {
            var result = new List<long>();

            // One service call covers every id in coIds. The EntIdArray values of all associations
            // are appended in order and duplicates are kept. A null result or a null EntIdArray
            // adds nothing, so the list can be empty.
            ChangeOrderEntAssoc[] assocs = vltConn.GetWebServiceManagerOrThrow().ChangeOrderService.GetAssociationsByChangeOrderIDs(coIds, "FILE");
            if (assocs != null)
            {
                foreach (var assoc in assocs)
                {
                    if (assoc.EntIdArray != null)
                    {
                        foreach (var id in assoc.EntIdArray)
                        {
                            result.Add(id);
                        }
                    }
                }
            }
            return result;
        }

         /// <summary>
        /// Get items associated with change orders
        /// </summary>
        /// <param name="coIds">Change Order Ids array</param>
        /// <param name="vltConn">Current vault connection</param>
        public static IEnumerable<long> GetItemsAssociatedWithChangeOrders(this long[] coIds, Connection vltConn)
        {
            var result = new List<long>();

            // This works like the file query but asks for the "ITEM" class, and duplicate ids are
            // kept here too.
            ChangeOrderEntAssoc[] assocs = vltConn.GetWebServiceManagerOrThrow().ChangeOrderService.GetAssociationsByChangeOrderIDs(coIds, "ITEM");
            if (assocs != null)
            {
                foreach (var assoc in assocs)
                {
                    if (assoc.EntIdArray != null)
                    {
                        foreach (var id in assoc.EntIdArray)
                        {
                            result.Add(id);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Get all associated files for a change order
        /// </summary>
        public static IEnumerable<FileIteration> GetAssociatedFiles(this ChangeOrder changeOrder)
        {
            var result = new List<FileIteration>();

            // A null change order returns an empty list instead of throwing.
            if (changeOrder != null)
            {
                var associations = changeOrder.getAssociationIds("FILE");
                // The file manager is not called when the change order has no file associations.
                if (associations.Count > 0)
                {
                    var results = changeOrder.VaultConnection.FileManager.GetLatestFilesByIterationIds(associations);
                    // Only the Values of the returned lookup are kept, and its keys are dropped.
                    result.AddRange(results.Values);
                }
            }

            return result;
        }
 
        /// <summary>
        /// Get all associated items for a change order
        /// </summary>
        public static IEnumerable<ItemRevision> GetAssociatedItems(this ChangeOrder changeOrder)
        {
            var result = new List<ItemRevision>();

            if(changeOrder != null)
            {
                var itemAssocs = changeOrder.getAssociationIds("ITEM");
                if (itemAssocs.Count > 0)
                {
                    // Each raw item from the service is wrapped in an ItemRevision bound to the
                    // change order's own connection. A null response leaves the list empty.
                    var items = changeOrder.VaultConnection.GetWebServiceManagerOrThrow().ItemService.GetItemsByIds(itemAssocs.ToArray());
                    if (items != null)
                    {
                        foreach (var item in items)
                        {
                            result.Add(new ItemRevision(changeOrder.VaultConnection, item));
                        }
                    }
                }
            }

            return result;
        }

        private static HashSet<long> getAssociationIds(this ChangeOrder changeOrder, string entityClassID)
        {
            var result = new HashSet<long>();

            // This queries with the change order's EntityIterationId alone, whereas
            // GetChangeOrderIds collects EntityMasterId values.
            var assocs = changeOrder.VaultConnection.GetWebServiceManagerOrThrow().ChangeOrderService.GetAssociationsByChangeOrderIDs(new long[]{ changeOrder.EntityIterationId }, entityClassID);
            if(assocs != null)
            {
                foreach (var assoc in assocs)
                {
                    long[] entIds = assoc.EntIdArray;
                    if(entIds != null)
                    {
                        // UnionWith merges the id arrays of all associations, so an id listed in
                        // two associations appears only once.
                        result.UnionWith(entIds);
                    }
                }
            }

            return result;
        }
    }
}
