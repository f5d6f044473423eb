using System.Collections.Generic;

using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;


namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Connection
{
    /// <summary>
    /// The interface for the persistable ID manager service.
    /// Provides methods for obtaining persistable IDs for entities and resolving persistable IDs to entities.
    /// Persistable IDs (or sometimes called MRIDs) are string-based entity identifiers
    /// </summary>
    public interface IPersistableIdManager
    {
        /// <summary>
        /// Returns the persistable ID for each entity passed in.
        /// </summary>
        /// <param name="entities"></param>
        /// <param name="getLatest"></param>
        /// <returns></returns>
        IDictionary<IEntity, string> GetPersistableIds(IEnumerable<IEntity> entities, bool getLatest);

        /// <summary>
        /// Resolves a collection of persistable IDs back to the entities they represent.
        /// </summary>
        /// <param name="persistableIds"></param>
        /// <returns></returns>
        IDictionary<string, IEntity> ResolvePersistableIds(IEnumerable<string> persistableIds);
        
    }
}
