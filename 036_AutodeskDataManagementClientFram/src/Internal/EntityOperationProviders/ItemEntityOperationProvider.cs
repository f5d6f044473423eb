/*
 * Supplies the operations for entities of class "ITEM": browsing an item revision's file
 * associations and child items, finding its parent through a link, turning links and persisted ids
 * into ItemRevision objects, and listing selectable revisions. Persisted ids are split by
 * IdIsVersionId. Master ids go through the item service for the latest item, and version ids go
 * through ItemManager by iteration id. The only state is a per-connection cache that maps
 * lifecycle id to display name. It is filled from the lifecycle service, rebuilt whenever a lookup
 * misses, and used by GetSelectableRevisions to label each revision.
 */
namespace Autodesk.DataManagement.Client.Framework.Vault.Internal.EntityOperationProviders
{

    using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
    using Autodesk.DataManagement.Client.Framework.Vault.Interfaces;
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.PersistentId;
    using System.Collections.Generic;
    using Autodesk.DataManagement.Client.Framework.Vault.Internal.ExtensionMethods;
    using System.Linq;
    using Autodesk.DataManagement.Client.Framework.Vault.ExtensionMethods;
    using System;
    using JalranixItem = Autodesk.Connectivity.WebServices.Item;

    internal class ItemEntityOperationProvider : IEntityOperationProvider
    {
        public string[] SupportedEntityClasses
        {
            get
            {
                return new string[] { "ITEM" };
            }
        }
        /// <summary>
        /// Associated files come before child items. Anything other than an ItemRevision gives an
        /// empty list.
        /// </summary>
        public IEnumerable<IEntity> GetBrowseChildren(Connection vltConn, IEntity entity, bool showHidden = false)
        {
            List<IEntity> children = new List<IEntity>();
            if (entity is ItemRevision)
            {
                ItemRevision entItem = entity as ItemRevision;
                children.AddRange(entItem.GetAllFileAssociations());
                children.AddRange(entItem.GetChildItems().Cast<IEntity>());
            }
            return children;
        }

        public bool CanBrowseChildren(Connection vltConn, IEntity entity)
        {
            return true;
        }

        /// <summary>
        /// Only an item reached through a link has a parent here. Without LinkInfo, or for a
        /// non-item, the result is null.
        /// </summary>
        public IEntity GetParent(Connection vltConn, IEntity entity)
        {
            ItemRevision itemRevision = entity as ItemRevision;
            if (itemRevision == null || itemRevision.LinkInfo == null)
            {
                return null;
            }
            return itemRevision.LinkInfo.Parent;
        }

        public IDictionary<Link, IEntity> ConvertLinksToEntities(Connection vltConn, IEnumerable<Link> links)
        {
            // Link target ids are looked up as iteration ids, and only ITEM-class links
            // contribute. Links whose target wasn't fetched are dropped.
            IEnumerable<long> itemIds = links.GetUniqueTargetIds("ITEM");
            IDictionary<long, ItemRevision> entityMap = vltConn.ItemManager.GetItemsByIterationId(itemIds);
            Dictionary<Link, IEntity> result = new Dictionary<Link, IEntity>();
            foreach (Link currentLink in links)
            {
                if (entityMap.ContainsKey(currentLink.TargetId))
                {
                    // Each link gets its own clone carrying LinkInfo. Because of the as cast, a
                    // clone that isn't an ItemRevision is skipped without error.
                    ItemRevision clonedEntity = entityMap[currentLink.TargetId].Clone() as ItemRevision;
                    if (clonedEntity != null)
                    {
                        clonedEntity.LinkInfo = currentLink;
                        result[currentLink] = clonedEntity;
                    }
                }
            }

            return result;
        }

        public IDictionary<PersistableIdEntInfo, IEntity> ConvertEntInfosToEntities(Connection vltConn, IEnumerable<PersistableIdEntInfo> entInfos)
        {
            // There are two maps because the two id kinds are resolved by different calls. Within
            // each map, a repeated id keeps only the last ent info.
            Dictionary<long, PersistableIdEntInfo> versionIdEntInfoMap = new Dictionary<long, PersistableIdEntInfo>();
            Dictionary<long, PersistableIdEntInfo> idEntInfoMap = new Dictionary<long, PersistableIdEntInfo>();
            foreach (PersistableIdEntInfo currentEntInfo in entInfos)
            {
                //If it's gotten this far, it's fair to assume that this entity operationprovider was
                //called because it was able to handle the active class ID.
                //Therefore, we only want the Ids.
                //We don't have to add current entity info to the FOLDER or ITEM collections based on the active entclassid.
                if (currentEntInfo.IdIsVersionId)
                {
                    versionIdEntInfoMap[currentEntInfo.Id] = currentEntInfo;
                }
                else
                {
                    idEntInfoMap[currentEntInfo.Id] = currentEntInfo;
                }
            }

            Dictionary<PersistableIdEntInfo, IEntity> result = new Dictionary<PersistableIdEntInfo, IEntity>();
            if (idEntInfoMap.Count > 0)
            {
                IDictionary<long, ItemRevision> entityMap = new Dictionary<long, ItemRevision>();

                // Fetches the latest item for every master id in one call. Results are keyed by
                // MasterId so they can be matched back to the requested ids.
                JalranixItem[] childItems = vltConn.GetWebServiceManagerOrThrow().ItemService.GetLatestItemsByItemMasterIds(idEntInfoMap.Keys.ToArray());

                if (childItems != null)
                {
                    foreach (JalranixItem jalranixItem in childItems)
                    {
                        // If the reply held two items with the same master id, the later one wins.
                        entityMap[jalranixItem.MasterId] = new ItemRevision(vltConn, jalranixItem);
                    }
                }

                foreach (var kvp in idEntInfoMap)
                {
                    ItemRevision item = null;
                    entityMap.TryGetValue(kvp.Value.Id, out item);
                    if (item != null)
                    {
                        result[kvp.Value] = item;
                    }
                }
            }
            // Version ids are resolved through ItemManager by iteration id, not by master id. Ids
            // it doesn't return are skipped, like missing master ids above.
            if (versionIdEntInfoMap.Count > 0)
            {
                var entityMap = vltConn.ItemManager.GetItemsByIterationId(versionIdEntInfoMap.Keys);
                foreach (var kvp in versionIdEntInfoMap)
                {
                    ItemRevision item = null;
                    entityMap.TryGetValue(kvp.Value.Id, out item);
                    if (item != null)
                    {
                        result[kvp.Value] = item;
                    }
                }
            }
            return result;
        }

        public IEnumerable<EntityRevision> GetSelectableRevisions(Connection vltConn, IEntity entity)
        {
            // get the version history for the master id
            ItemRevision itemRevision = entity as ItemRevision;
            // A non-item gives null, while an item whose history call returns null gives an empty
            // list.
            if (itemRevision == null)
            {
                return null;
            }
            List<EntityRevision> entityRevisionList = new List<EntityRevision>();
            JalranixItem[] itemRevisions = vltConn.GetWebServiceManagerOrThrow().ItemService.GetItemHistoryByItemMasterId(itemRevision.EntityMasterId, Connectivity.WebServices.ItemHistoryTyp.Selected);

            if (itemRevisions != null)
            {
                // specify revision order 
                List<ItemRevision> orderedItems = new List<ItemRevision>();
                foreach (JalranixItem item in itemRevisions)
                {
                    orderedItems.Add(new ItemRevision(vltConn, item));
                }
                // Reverses the service's order. For example, a reply of A, B, C is listed as C, B,
                // A.
                orderedItems.Reverse();

                // The cache is kept per connection so ids from one connection never pick up names
                // from another. The inner map is created on first use.
                if (!m_lifecycleIDtoDescription.ContainsKey(vltConn))
                {
                    m_lifecycleIDtoDescription[vltConn] = new Dictionary<long, string>();
                }

                // build version info list
                foreach (ItemRevision item in orderedItems)
                {
                    // On a cache hit, the stored name labels the revision with no server call.
                    if (m_lifecycleIDtoDescription[vltConn].ContainsKey(item.LifecycleID))
                    {
                        entityRevisionList.Add(new EntityRevision(item, item.Revision, m_lifecycleIDtoDescription[vltConn][item.LifecycleID]));
                    }
                    else
                    {
                        //refresh cache
                        var allLifecycleDef = vltConn.GetWebServiceManagerOrThrow().LifeCycleService.GetAllLifeCycleDefinitions();
                        // On a miss, the whole cache is cleared and refilled with every
                        // definition. For example, a cache holding only id 3 and an item with
                        // lifecycle 5 triggers a reload. If 5 is still absent, the revision gets
                        // an empty label, and each later item with an absent id repeats the
                        // reload.
                        m_lifecycleIDtoDescription[vltConn].Clear();
                        foreach (Autodesk.Connectivity.WebServices.LfCycDef lfCycDef in allLifecycleDef)
                        {
                            m_lifecycleIDtoDescription[vltConn][lfCycDef.Id] = lfCycDef.DispName;
                        }
                        if (m_lifecycleIDtoDescription[vltConn].ContainsKey(item.LifecycleID))
                        {
                            entityRevisionList.Add(new EntityRevision(item, item.Revision, m_lifecycleIDtoDescription[vltConn][item.LifecycleID]));
                        }
                        else
                        {
                            entityRevisionList.Add(new EntityRevision(item, item.Revision, String.Empty));
                        }
                    }
                }
            }

            return entityRevisionList;
        }

        public bool CanDownloadOrCheckoutEntities(Connection vltConn, IEnumerable<IEntity> entities)
        {
            return true;
        }

        public ICopyDesignEntityOperationProvider CopyDesign
        {
            get
            {   // no copy design supported
                return null;
            }

        }

        /// <summary>
        /// Keyed by Connection, then by lifecycle id to display name. This class adds entries but
        /// never removes a connection's entry, so entries last as long as the provider instance.
        /// </summary>
        private Dictionary<Currency.Connections.Connection, Dictionary<long, String>> m_lifecycleIDtoDescription = new Dictionary<Currency.Connections.Connection, Dictionary<long, String>>();


    }
}
