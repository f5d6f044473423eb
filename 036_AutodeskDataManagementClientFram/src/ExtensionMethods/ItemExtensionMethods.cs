using System;
using System.Collections.Generic;
using Autodesk.Connectivity.WebServices;
using Autodesk.Connectivity.WebServicesTools;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Internal.ExtensionMethods;
using System.Linq;

namespace Autodesk.DataManagement.Client.Framework.Vault.ExtensionMethods
{
    internal static class ItemExtensionMethods
    {
        #region Methods

        /// <summary>
        /// Gets the item ids from the item revision entities
        /// </summary>
        /// <param name="entities"></param>
        public static long[] GetItemIds(this IEnumerable<IEntity> entities)
        {
            // The HashSet drops duplicate ids. The output order is whatever order the set
            // enumerates in, not the input order. Entities that are not ItemRevision are ignored.
            var itemIds = new HashSet<long>();
            foreach (var entity in entities)
            {
                var itemRev = entity as ItemRevision;
                // For ItemRevision objects, add the entity iteration id of the itemrev
                if ((itemRev != null) && (!(itemIds.Contains(itemRev.EntityMasterId))))
                {
                    itemIds.Add(itemRev.EntityIterationId);
                }
            }
            return itemIds.ToArray();
        }

        #endregion Methods

        #region Helpers

        /// <summary>
        /// Gets all of the files that are associated with an item (depenendencies, design files, etc)
        /// </summary>
        /// <param name="itemRev">item revision that is</param>
        /// <returns></returns>
        public static List<FileIteration> GetAllFileAssociations(this ItemRevision itemRev)
        {
            var result = new List<FileIteration>();

            // we want to reuse the web service manager for the connection
            // which means that we will have to get all the needed associations
            // via the web service instead of the client entities
            var webServiceManager = itemRev.VaultConnection.GetWebServiceManagerOrThrow();

            // there are six link types that need to be added in order to retrieve all associations
            // 32 design files
            // 16 dependencies documents associated
            // 8 non dependency documents associated
            // 4 visualizations (such as dwf) associated
            // 2 drawing sheets associated
            // 1 the file used for revision
            var itemFileAssocs = webServiceManager.ItemService.GetItemFileAssociationsByItemIds(new long[] { itemRev.EntityIterationId }, ItemFileLnkTypOpt.Primary | ItemFileLnkTypOpt.PrimarySub | ItemFileLnkTypOpt.Secondary | ItemFileLnkTypOpt.SecondarySub | ItemFileLnkTypOpt.StandardComponent | ItemFileLnkTypOpt.Tertiary);

            // Several link types can point at the same file, so ids are made distinct before
            // fetching. This avoids asking for the same file twice.
            var uniqueItemIds = itemFileAssocs.DistinctFileIterationIds();

            // Skips the second server call when the item has no file links at all.
            if (uniqueItemIds.Count > 0)
            {
                var files = webServiceManager.DocumentService.GetLatestFilesByIds(uniqueItemIds.ToArray());
                result.AddRange(files.ToFileIterationArray(itemRev.VaultConnection));
            }

            return result;
        }

        /// <summary>
        /// Gets the child items of the given the item
        /// </summary>
        /// <param name="itemRev"></param>
        /// <returns></returns>
        public static List<ItemRevision> GetChildItems(this ItemRevision itemRev)
        {
            // get the item bom for the given itemrevs id
            var result = new List<ItemRevision>();

            if (itemRev != null)
            {
                // Uses the BOM as of now, with purchased and suppressed rows left out, so those
                // children never appear in the result.
                var itemBom = itemRev.VaultConnection.GetWebServiceManagerOrThrow().ItemService.GetItemBOMByItemIdAndDate(itemRev.EntityIterationId, DateTime.Now, BOMTyp.Latest, BOMViewEditOptions.AllLatest | BOMViewEditOptions.ExcludePurchased | BOMViewEditOptions.ExcludeSuppressed);
                result.AddRange(itemBom.GetAllChildLinks(itemRev.VaultConnection, itemRev.EntityIterationId));
            }

            return result;
        }


        #endregion Helpers
    }
}
