using System.Collections.Generic;
using System.Linq;
using VDF = Autodesk.DataManagement.Client.Framework;
using AWS = Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Internal.ExtensionMethods;
using Autodesk.Connectivity.WebServicesTools;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Connection.Implementation
{

    /// <summary>
    /// ChangeOrderManager is used to retrieve change orders.
    /// </summary>
    internal class ChangeOrderManager : IChangeOrderManager
    {
        private VDF.Vault.Currency.Connections.Connection m_conn;

        private ChangeOrderManager()
        {
        }

        /// <summary>
        /// Initializes a new instance of the ChangeOrderManager class.
        /// </summary>
        /// <param name="conn">A Vault connection object.</param>
        public ChangeOrderManager(VDF.Vault.Currency.Connections.Connection conn)
        {
            m_conn = conn;
        }

        /// <summary>
        /// Gets the change orders by their identifiers.
        /// </summary>
        /// <param name="coIds">The change order identifiers.</param>
        /// <returns>The corresponding change orders.</returns>
        public IDictionary<long, ChangeOrder> GetChangeOrdersByIds(IEnumerable<long> coIds)
        {
            var coDictionary = new Dictionary<long, ChangeOrder>();

            // Get distinct IDs
            var coIdList = new List<long>(coIds.Distinct());

            while (coIdList.Count > 0)
            {
                // At most 1000 ids go in each server call; for example 2500 ids make three calls
                // of 1000, 1000 and 500.
                const int batchSize = 1000;

                var numThisBatch = System.Math.Min(batchSize, coIdList.Count);

                var thisBatch = coIdList.GetRange(0, numThisBatch);

                coIdList.RemoveRange(0, numThisBatch);

                // Ids that the server does not return are simply missing from the result; a null
                // reply for a batch is skipped.
                var coArray = WebServiceManager.ChangeOrderService.GetChangeOrdersByIds(thisBatch.ToArray());
                if (coArray != null)
                {
                    foreach (var co in coArray)
                    {
                        coDictionary[co.Id] = new ChangeOrder(m_conn, co);
                    }
                }
            }

            return coDictionary;
        }

        /// <summary>
        /// Gets the web service manager for the connection and throws an exception if it's null.
        /// </summary>
        private WebServiceManager WebServiceManager
        {
            get { return m_conn.GetWebServiceManagerOrThrow(); }
        }
    }
}
