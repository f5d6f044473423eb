using System;
using System.Collections.Generic;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.PersistentId;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal.EntityOperationProviders
{
    /// <summary>
    /// Provide entity operations for Custom Objects.
    /// </summary>
    class CustomObjectEntityOperationProvider : IEntityOperationProvider
    {
        #region IEntityOperationProvider Members

        /// <summary>
        /// The entity class which this is the provider for.
        /// </summary>
        public string[] SupportedEntityClasses
        {
            // This provider handles only links and infos of this entity class.
            get { return new string[] { "CUSTENT" }; }
        }

        #region Browse/Select

        /// <summary>
        /// Gets the objects for the browser to display as a Custom Object's child nodes.  An object
        /// can be linked to items and change orders.
        /// </summary>
        /// <param name="entity">The parent object.</param>
        /// <param name="showHidden">Display hidden entities</param>
        /// <returns>The children of this object.</returns>
        public IEnumerable<IEntity> GetBrowseChildren(Connection vltConn, IEntity entity, bool showHidden = false)
        {
            List<IEntity> children = new List<IEntity>();

            // Linked children come from the link manager rather than the entity itself. Passing
            // null for the second argument leaves the result unfiltered by this call.
            IEnumerable<IEntity> linkObjs = vltConn.LinkManager.GetLinkedChildren(entity, null);

            // set the parent of each linked child
            foreach (IEntity e in linkObjs)
            {
                // Each child's LinkInfo records this entity as its parent, so GetParent can later
                // walk back up the browser tree. This assumes every returned child carries
                // LinkInfo.
                e.LinkInfo.Parent = entity;
            }

            children.AddRange(linkObjs);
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
            return true;
        }

        /// <summary>
        /// Converts Links based upon links to legitmate Custom Objects for use in the browsers.
        /// </summary>
        /// <param name="vltConn">the connection</param>
        /// <param name="links">the links</param>
        /// <returns>Dictionary of link to Entity for links that could be converted.</returns>
        public IDictionary<Link, IEntity> ConvertLinksToEntities(Connection vltConn, IEnumerable<Link> links)
        {
            // attempt to take the links and convert them to Custom Objects
            IEnumerable<long> ids = links.GetUniqueTargetIds("CUSTENT");
            // The target ids are de-duplicated, so each custom object is fetched once however many
            // links point to it.
            IDictionary<long, CustomObject> entsByIds = vltConn.CustomObjectManager.GetCustomObjectsByIds(ids);

            Dictionary<Link, IEntity> results = new Dictionary<Link, IEntity>();
            // for each link, take the entity found and clone it and attach the link as LinkInfo data.
            foreach (Link link in links)
            {
                // Links to custom objects that were not found are dropped silently.
                if (entsByIds.ContainsKey(link.TargetId))
                {
                    // Each link gets its own clone so that every result carries its own LinkInfo.
                    // Writing LinkInfo to the shared fetched object would let the last link win.
                    CustomObject ent = entsByIds[link.TargetId].Clone() as CustomObject;
                    // store the individual link and entity for return later.
                    if (ent != null)
                    {
                        ent.LinkInfo = link;
                        results[link] = ent;
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Converts entities based upon PersistableIdEntInfo to legitmate Entities for use in the browsers.
        /// </summary>
        /// <param name="vltConn">the connection</param>
        /// <param name="entInfos">the PersistableIdEntInfos</param>
        /// <returns>Dictionary of link to Entity for persistable id infos that could be converted.</returns>
        public IDictionary<PersistableIdEntInfo, IEntity> ConvertEntInfosToEntities(
            Connection vltConn,
            IEnumerable<PersistableIdEntInfo> entInfos)
        {
            // get unique identifiers of the passed in entities
            Dictionary<long, PersistableIdEntInfo> id2entInfo = new Dictionary<long, PersistableIdEntInfo>();
            // Infos that share an id collapse to the last one seen, and only that one can appear
            // in the result.
            foreach (PersistableIdEntInfo entInfo in entInfos)
                id2entInfo[entInfo.Id] = entInfo;

            Dictionary<PersistableIdEntInfo, IEntity> results = new Dictionary<PersistableIdEntInfo, IEntity>();

            // if we have anything to process
            if (id2entInfo.Count > 0)
            {
                // get all of the entities
                IDictionary<long, CustomObject> id2CustomObject = vltConn.CustomObjectManager.GetCustomObjectsByIds(id2entInfo.Keys);
                // Results are the fetched objects themselves, without clones or LinkInfo.
                foreach (KeyValuePair<long, PersistableIdEntInfo> kvp in id2entInfo)
                {
                    CustomObject customObject = null;
                    // Ids missing from the server reply leave customObject null and are not
                    // returned.
                    id2CustomObject.TryGetValue(kvp.Value.Id, out customObject);

                    // store the individual entity for return later.
                    if (customObject != null)
                        results[kvp.Value] = customObject;
                }
            }

            // return result
            return results;
        }

        /// <summary>
        /// Gets the parent of a given Entity
        /// </summary>
        /// <param name="entity">Entity.</param>
        /// <returns>The parent.</returns>
        public IEntity GetParent(Connection vltConn, IEntity entity)
        {
            IEntity parent = null;
            CustomObject customObject = entity as CustomObject;

            // The parent exists only for custom objects reached through a link, as set in
            // GetBrowseChildren or ConvertLinksToEntities. Otherwise the result is null.
            if (customObject != null && customObject.LinkInfo != null)
            {
                parent = customObject.LinkInfo.Parent;
            }

            return parent;
        }

        /// <summary>
        /// Not all entities have revision information.  For those that don't return null.
        /// </summary>
        public IEnumerable<EntityRevision> GetSelectableRevisions(Connection vltConn, IEntity entity)
        {
            // Custom objects expose no revisions, so this returns null, not an empty sequence.
            return null;
        }

        #endregion

        #region Download/Checkout

        /// <summary>
        /// Checks whether the entities can be downloaded or checked out.
        /// </summary>
        public bool CanDownloadOrCheckoutEntities(Connection vltConn, IEnumerable<IEntity> entities)
        {
            // Always true, so download stays available for custom objects.
            return true;
        }

        #endregion

        /// <summary>
        /// The ICopyDesignEntityOperationProvider for this entity.
        /// </summary>
        public ICopyDesignEntityOperationProvider CopyDesign
        {
            // Copy design has no provider for custom objects.
            get { return null; }
        }


        #endregion
    }
}
