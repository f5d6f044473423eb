using System.Collections.Generic;
using System.Linq;

using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;



namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Connection
{
    /// <summary>
    /// The interface for the item manager service.
    /// It provides methods for querying and creating/updating/deleting items in the vault.
    /// </summary>
    public interface IItemManager
    {

        /// <summary>
        /// Given the persistent IDs of item iterations, will return a dictionary containing key is persistent ID and value is the ItemRevision.
        /// </summary>
        /// <param name="itemIterationIds">Persistent IDs as obtained from entities or another way.</param>
        /// <returns>A dictionary where key is the id and value is the corresponding ItemRevision.</returns>
        IDictionary<long, ItemRevision> GetItemsByIterationId(IEnumerable<long> itemIterationIds);

    }
}
