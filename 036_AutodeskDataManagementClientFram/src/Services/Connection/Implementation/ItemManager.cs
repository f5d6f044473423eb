/*
 * Looks up item revisions by iteration id for one connection, sending the ids to the item web
 * service in batches and wrapping each returned item as an ItemRevision bound to that connection.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Vault.Internal.ExtensionMethods;
using Framework = Autodesk.DataManagement.Client.Framework;
using Vault = Autodesk.DataManagement.Client.Framework.Vault;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Connection.Implementation
{
    internal class ItemManager : IItemManager
    {
        private Vault.Currency.Connections.Connection m_conn;

        private ItemManager() { }

        public ItemManager(Vault.Currency.Connections.Connection conn) 
        {
            m_conn = conn;
        }

        /// <summary>
        /// Duplicates are removed first, then ids go out in batches of at most 1000; 1,500 unique
        /// ids make one call with 1,000 and one with 500. Results are keyed by each returned item's
        /// Id, a null reply adds nothing, and ids the service does not return are absent.
        /// </summary>
        public IDictionary<long, Vault.Currency.Entities.ItemRevision> GetItemsByIterationId(IEnumerable<long> itemIterationIds)
        {
            var resultSet = new Dictionary<long, Vault.Currency.Entities.ItemRevision>();

            var workingList = new List<long>(itemIterationIds.Distinct()); // start w/ unique set

            while (workingList.Count > 0)
            {
                var max = System.Math.Min(1000, workingList.Count); // MaxEntitiesPerMethod
                var theseIds = workingList.GetRange(0, max);
                workingList.RemoveRange(0, max);


                var apiObjects = WebServiceManager.ItemService.GetItemsByIds(theseIds.ToArray());
                if (apiObjects != null)
                {
                    foreach (var apiObject in apiObjects)
                    {
                        resultSet[apiObject.Id] = new Vault.Currency.Entities.ItemRevision(m_conn, apiObject);
                    }
                }
            }
            return resultSet;
        }

        private Autodesk.Connectivity.WebServicesTools.WebServiceManager WebServiceManager
        {
            get
            {
                return m_conn.GetWebServiceManagerOrThrow();
            }
        }
    }
}
