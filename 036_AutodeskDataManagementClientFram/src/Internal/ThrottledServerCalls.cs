/*
 * Fetches large ID sets from the Vault web services in fixed-size batches, so no single call
 * carries more IDs than a configured batch size. Each method copies the input IDs into a working
 * list, repeatedly cuts the first batch off the front, sends it to the document or item service on
 * the given connection, and gathers every batch's results into one collection. Batch sizes come
 * from application settings, with 1000 passed as the default.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Internal.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Internal.ExtensionMethods;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal
{
    internal static class ThrottledServerCalls
    {
        public static HashSet<long> GetLatestFileIdsByFolderIds(Currency.Connections.Connection conn, long[] folderIds, bool includeHidden)
        {
            var resultHs = new HashSet<long>();
            var batchSize = ConfigurationManager.AppSettings.Get("GetLatestFileIdsByFolderIdsBatchSize", 1000);
            // Duplicate folder IDs are removed before batching, so a folder is never sent twice.
            var folderLs = new List<long>(folderIds.Distinct());
            while (folderLs.Count > 0)
            {
                // The last batch may be smaller, e.g. 2500 folders give batches of 1000, 1000 and
                // 500.
                int amount = Math.Min(batchSize, folderLs.Count);
                var range = folderLs.GetRange(0, amount);
                folderLs.RemoveRange(0, amount);
                var fileIds = ((DocumentServiceBase)conn.GetWebServiceManagerOrThrow().DocumentService).GetLatestFileIdsByFoldersIds(range.ToArray(), includeHidden);
                // A batch that returns null adds nothing. Because the result is a set, a file ID
                // returned by several batches appears once.
                if (fileIds != null)
                    foreach (var id in fileIds)
                        resultHs.Add(id);
            }
            return resultHs;
        }

        public static List<ItemFileAssoc> GetItemFileAssociationsByItemIds(Currency.Connections.Connection vltConn, IEnumerable<long> ids, ItemFileLnkTypOpt linkTypeOptions)
        {
            var batchSize = ConfigurationManager.AppSettings.Get("GetItemFileAssociationsByItemIdsBatchSize", 1000);
            var resultLs = new List<ItemFileAssoc>();
            // Unlike the folder method, the item IDs are not deduplicated, and associations are
            // appended in batch order.
            var idLs = new List<long>(ids);
            while (idLs.Count > 0)
            {
                var amount = Math.Min(batchSize, idLs.Count);
                var range = idLs.GetRange(0, amount);
                idLs.RemoveRange(0, amount);
                var resultArray = ((ItemServiceBase)vltConn.GetWebServiceManagerOrThrow().ItemService).GetItemFileAssociationsByItemIds(range.ToArray(), linkTypeOptions);
                for (int i = 0; i < resultArray.Length; i++)
                {
                    resultLs.Add(resultArray[i]);
                }
            }

            return resultLs;
        }
    }
}
