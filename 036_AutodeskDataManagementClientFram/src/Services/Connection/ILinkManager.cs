using System.Collections.Generic;


namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Connection
{
    /// <summary>
    /// The interface for the link manager service.
    /// It provides methods for querying links in the vault.
    /// 
    /// Usage example:
    /// 
    ///   IEnumerable<IEntity> linkedChildren = 
    ///       connection.LinkManager.GetLinkedChildren(item, "Activity");
    ///   
    /// </summary>
    public interface ILinkManager
    {
        /// <summary>
        /// Gets a collection of entities for all linked children of the given parent entity.
        /// The children returned may be filtered by the given entity class ID.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="entityClassFilterId">Desired entity class to filter children entities to. Can be null if no filter is desired.</param>
        /// <returns></returns>
        IEnumerable<Currency.Entities.IEntity> GetLinkedChildren(Currency.Entities.IEntity parent, string entityClassFilterId);

        /// <summary>
        /// Batch form of GetLinkedChildren that takes several parents and several entity class
        /// filters together and returns the linked children of all the parents as a single
        /// sequence.
        /// </summary>
        IEnumerable<Currency.Entities.IEntity> GetLinkedChildren(
            IEnumerable<Currency.Entities.IEntity> parents,
            IEnumerable<string> entityClassFilterId);
    }
}
