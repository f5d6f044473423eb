using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.PersistentId;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal.EntityOperationProviders
{
    /// <summary>
    /// provide entity operations for change orders.
    /// </summary>
    class ChangeOrderEntityOperationProvider : IEntityOperationProvider
    {
        #region IEntityOperationProvider Members

        /// <summary>
        /// The entity class which this is the provider for.
        /// </summary>
        public string[] SupportedEntityClasses
        {
            // Only links whose entity class is this string are sent to this provider, and the same
            // string filters target ids in ConvertLinksToEntities.
            get { return new string[] { "CO" }; }
        }

        #region Browse/Select

        /// <summary>
        /// Gets the objects for the browser to display as a change orders child nodes.  A change order
        /// can have both files or items associated to it.
        /// </summary>
        /// <param name="entity">The parent object.</param>
        /// <param name="showHidden">Display hidden entities</param>
        /// <returns>The children of this change order.</returns>
        public IEnumerable<IEntity> GetBrowseChildren(Connection vltConn, IEntity entity, bool showHidden = false)
        {
            // If the entity is not a ChangeOrder, the result is an empty list, never null.
            List<IEntity> children = new List<IEntity>();

            ChangeOrder changeOrder = entity as ChangeOrder;
            if (changeOrder != null)
            {
                // Files come before items, so the browser lists them in that order.
                children.AddRange(changeOrder.GetAssociatedFiles());
                children.AddRange(changeOrder.GetAssociatedItems());
            }

            return children;
        }

        /// <summary>
        /// Determines if the object passed in can have children entities or not.  Processing will
        /// be faster if this returns <code>false</code>.
        /// </summary>
        /// <param name="vltConn">Vault Connection.</param>
        /// <param name="entity">Entity to determine if it can have children.</param>
        /// <returns><code>True</code>if the entity can have children otherwise<code>false</code>.</returns>
        public bool CanBrowseChildren(Connection vltConn, IEntity entity)
        {
            // This always returns true, so every change order gets an expandable node even when it
            // has no files or items.
            return true;
        }

        /// <summary>
        /// Gets the parent of a given change order.  This will come from the LinkInfo object within
        /// the change order.
        /// </summary>
        /// <param name="entity">Entity.</param>
        /// <returns>The parent.</returns>
        public IEntity GetParent(Connection vltConn, IEntity entity)
        {
            ChangeOrder changeOrder = entity as ChangeOrder;
            // The parent is known only when the change order was reached through a link. An entity
            // without LinkInfo has no parent here.
            if (changeOrder != null && changeOrder.LinkInfo != null)
            {
                return changeOrder.LinkInfo.Parent;
            }

            return null;
        }

        /// <summary>
        /// Converts change orders based upon links to legitmate Change Orders for use in the browsers.
        /// </summary>
        /// <param name="vltConn">The Connection.</param>
        /// <param name="links">The Links.</param>
        /// <returns>Dictionary of link to change order for links that could be converted.</returns>
        public IDictionary<Link, IEntity> ConvertLinksToEntities(Connection vltConn, IEnumerable<Link> links)
        {
            // attempt to take the links and convert them to change orders.
            IEnumerable<long> ids = links.GetUniqueTargetIds("CO");
            // The ids are de-duplicated first, so the server is queried once per change order even
            // when several links target it.
            IDictionary<long, ChangeOrder> changeOrdersByIds = vltConn.ChangeOrderManager.GetChangeOrdersByIds(ids);

            Dictionary<Link, IEntity> results = new Dictionary<Link, IEntity>();
            // for each link, take the change order found and clone it and attach the link as LinkInfo data.
            foreach (Link link in links)
            {
                // Links whose target was not returned are left out of the result, so callers must
                // expect fewer entries than links.
                if (changeOrdersByIds.ContainsKey(link.TargetId))
                {
                    // Each link gets its own clone, because several links to one change order each
                    // need their own LinkInfo. Setting it on the shared instance would overwrite
                    // it.
                    ChangeOrder changeOrder = changeOrdersByIds[link.TargetId].Clone() as ChangeOrder;
                    // store the individual link and entity for return later.
                    if (changeOrder != null)
                    {
                        changeOrder.LinkInfo = link;
                        results[link] = changeOrder;
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Converts change orders based upon PersistableIdEntInfo to legitmate Change Orders for use in the browsers.
        /// </summary>
        /// <param name="vltConn">The Connection.</param>
        /// <param name="entInfos">The PersistableIdEntInfos.</param>
        /// <returns>Dictionary of link to Change Order for persistable id infos that could be converted.</returns>
        public IDictionary<PersistableIdEntInfo, IEntity> ConvertEntInfosToEntities(
            Connection vltConn, 
            IEnumerable<PersistableIdEntInfo> entInfos)
        {
            // get unique identifiers of the passed in entities
            Dictionary<long, PersistableIdEntInfo> id2entInfo = new Dictionary<long, PersistableIdEntInfo>();
            // Duplicate ids collapse to one entry, and the last info with that id wins. Earlier
            // infos sharing the id never appear in the result.
            foreach (PersistableIdEntInfo entInfo in entInfos)
                 id2entInfo[entInfo.Id] = entInfo;

            Dictionary<PersistableIdEntInfo, IEntity> results = new Dictionary<PersistableIdEntInfo, IEntity>();

            // if we have anything to process
            if (id2entInfo.Count > 0)
            {
                // get all of the entities
                IDictionary<long, ChangeOrder> id2ChangeOrder = vltConn.ChangeOrderManager.GetChangeOrdersByIds(id2entInfo.Keys);
                // The fetched change order is returned without cloning or LinkInfo, since these
                // come from saved references rather than links.
                foreach (KeyValuePair<long, PersistableIdEntInfo> kvp in id2entInfo)
                {
                    ChangeOrder changeOrder = null;
                    // An id the server did not return leaves changeOrder null and is skipped.
                    id2ChangeOrder.TryGetValue(kvp.Value.Id, out changeOrder);

                    // store the individual entity for return later.
                    if (changeOrder != null)
                        results[kvp.Value] = changeOrder;
                }
            }

            // return result
            return results;
        }

        /// <summary>
        /// Not all entities have revision information.  For those that don't return null.
        /// </summary>
        public IEnumerable<EntityRevision> GetSelectableRevisions(Connection vltConn, IEntity entity)
        {
            // Change orders have no selectable revisions, so callers must handle null here rather
            // than an empty list.
            return null;
        }



        #endregion

        #region Download/Checkout

        /// <summary>
        /// Checks to see if the Download button should be visible.
        /// </summary>
        public bool CanDownloadOrCheckoutEntities(Connection vltConn, IEnumerable<IEntity> entities)
        {
            // Always true, so the download button stays enabled for any set of change orders.
            return true;
        }

        #endregion

        /// <summary>
        /// The ICopyDesignEntityOperationProvider for this entity.
        /// </summary>
        public ICopyDesignEntityOperationProvider CopyDesign
        {
            // Null means copy design offers nothing for change orders.
            get { return null; }
        }

        #endregion
    }
}
