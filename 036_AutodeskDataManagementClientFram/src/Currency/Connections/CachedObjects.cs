using System;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections
{
    /// <summary>
    /// The type of objects to cache.
    /// </summary>
    [Flags]
    public enum CachedObjects
    {
        /// <summary>
        /// Cache the property definitions.
        /// </summary>
        PropertyDefinitions = 1,
        /// <summary>
        /// Cache the property values.
        /// </summary>
        PropertyValues = 2,
        /// <summary>
        /// Cache the categories.
        /// </summary>
        Categories = 4,
        /// <summary>
        /// Cache the folder images.
        /// </summary>
        FolderImage = 8,
        /// <summary>
        /// Cache the entities (folder contents). The connection keeps no entity cache, so clearing
        /// it removes nothing.
        /// </summary>
        Entities = 16,
        /// <summary>
        /// Cache all objects. (All in a future version as well)
        /// </summary>
        All = 65535,
    }
}
