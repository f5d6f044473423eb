/*
 * Finds the entities linked below given parent entities. Raw links are fetched from the document
 * service in batches, each is tied back to the parent entity it came from, and the links are
 * converted to entities through the connection's EntityOperations, with null or cloaked results
 * dropped.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Vault.Internal.ExtensionMethods;
using Framework = Autodesk.DataManagement.Client.Framework;
using Vault = Autodesk.DataManagement.Client.Framework.Vault;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Connection.Implementation
{
    internal class LinkManager : ILinkManager
    {
        private Vault.Currency.Connections.Connection m_conn;

        private LinkManager() { }

        public LinkManager(Vault.Currency.Connections.Connection conn) 
        {
            m_conn = conn;
        }

        /// <summary>
        /// Single-parent form; a null or empty class filter becomes an empty list, which the batch
        /// overload passes on as an empty array, not null.
        /// </summary>
        public IEnumerable <Vault.Currency.Entities.IEntity> GetLinkedChildren(Vault.Currency.Entities.IEntity parent, string entityClassFilterId)
        {
            List<string> filters = new List<string>();
            if (!string.IsNullOrEmpty(entityClassFilterId))
            {
                filters.Add(entityClassFilterId);
            }

            List<Vault.Currency.Entities.IEntity> parents = new List<Vault.Currency.Entities.IEntity>();
            parents.Add(parent);
            return GetLinkedChildren(parents, filters);
        }

        /// <summary>
        /// Parents are keyed by EntityIterationId, so repeated parents collapse to the last one
        /// given and each id is sent once.
        /// </summary>
        public IEnumerable<Vault.Currency.Entities.IEntity> GetLinkedChildren(IEnumerable<Vault.Currency.Entities.IEntity> parents, IEnumerable<string> entityClassFilterIds)
        {
            string[] filterArr = null;
            if (entityClassFilterIds != null)
            {
                filterArr = entityClassFilterIds.ToArray();
            }

            Dictionary<long, Vault.Currency.Entities.IEntity> entMasterToParent = new Dictionary<long, Vault.Currency.Entities.IEntity>();
            foreach (var parent in parents)
            {
                entMasterToParent[parent.EntityIterationId] = parent;
            }
            var workingList = new List<long>(entMasterToParent.Keys);

            List<Vault.Currency.Entities.Link> links = new List<Vault.Currency.Entities.Link>();
            while (workingList.Count > 0)
            {
                // At most 100 parent ids per request; 250 parents take three calls of 100, 100 and
                // 50.
                var max = System.Math.Min(100, workingList.Count); // MaxEntitiesPerMethod
                var theseIds = workingList.GetRange(0, max);
                workingList.RemoveRange(0, max);

                var apiLinks = WebServiceManager.DocumentService.GetLinksByParentIds(theseIds.ToArray(), filterArr);
                if (apiLinks != null)
                {
                    foreach (Autodesk.Connectivity.WebServices.Lnk apiLink in apiLinks)
                    {
                        // The map ties each link to its parent entity; a link whose ParentId is
                        // not one of the requested ids is skipped.
                        if (entMasterToParent.ContainsKey(apiLink.ParentId))
                        {
                            links.Add(new Vault.Currency.Entities.Link(entMasterToParent[apiLink.ParentId], apiLink.Id, apiLink.LnkNum, apiLink.ToEntId, apiLink.ToEntClsId));
                        }
                    }
                }
            }


            var children = m_conn.EntityOperations.ConvertLinksToEntities(links); // link to entity conversion

            // Request doesn't want hidden/cloaked links.
            List<Vault.Currency.Entities.IEntity> retVal = new List<Vault.Currency.Entities.IEntity>();
            foreach (var child in children.Values) // could be nulls
            {
                // Null values and cloaked children are both left out, so the result can be shorter
                // than the number of links found.
                if (child != null && !child.IsCloaked)
                {
                    retVal.Add(child);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Taken from the connection on each access rather than stored.
        /// </summary>
        private Autodesk.Connectivity.WebServicesTools.WebServiceManager WebServiceManager
        {
            get
            {
                return m_conn.GetWebServiceManagerOrThrow();
            }
        }
    }
}
