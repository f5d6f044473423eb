namespace Autodesk.Map.IM.Collections.Generic
{
    /// <summary>
    /// Defines an object that has an optional priority.
    /// </summary>
    public interface IPrioritizedItem
    {
        /// <summary>
        /// Gets or sets the priority of this instance.
        /// </summary>
        long? Priority
        {
            // Null means the item has no priority, which is distinct from a priority of zero; the
            // setter accepts null to clear it.
            get;
            set;
        }

        /// <summary>
        /// Gets a value indicating whether the priority of this instance has been modified and not yet updated in the database.
        /// </summary>
        bool PriorityModified
        {
            // This flag stays true after a set until MakePriorityChangePersistent succeeds, so
            // reading it tells whether the stored value lags behind the in-memory one.
            get;
        }

        /// <summary>
        /// When successful, the changes will be committed to the database and <see cref="PriorityModified"/> will become false.
        /// If not successful, a failure message will be provided.
        /// </summary>
        void MakePriorityChangePersistent();
    }
}
