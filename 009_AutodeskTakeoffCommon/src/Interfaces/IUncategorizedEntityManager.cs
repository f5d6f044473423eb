using Autodesk.Takeoff.Common.Data;

namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// Manage all the uncategorized items
    /// </summary>
    public interface IUncategorizedEntityManager
    {
        /// <summary>
        /// Check whether the specified entity is an uncategorized item.
        /// </summary>
        /// <param name="entity">the entity to be verified</param>
        /// <returns>
        /// <c>true</c>, if the entity is uncategorized; otherwise <c>false</c>.
        /// </returns>
        bool IsUncategorized(ITakeoffEntity entity);

        /// <summary>
        /// Get the uncategorized item of the specified type
        /// </summary>
        /// <param name="type">the type name of the uncategorized item to be retrieved</param>
        /// <returns>the specified uncategorized item, or null if not found.</returns>
        ITakeoffEntity GetUncategorizedItem(TakeoffEntityType type);
    }
}
