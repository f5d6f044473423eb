using System;

namespace  Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    ///   Defines a type of structure operation that should be performed
    ///   The structure operation can be used for structure updates
    /// </summary>
    [Serializable]
    public enum StructureOperation
    {
        /// <summary>
        ///   No operation
        /// </summary>
        None = 0,

        /// <summary>
        ///   Add items
        /// </summary>
        Add = 1,
        /// <summary>
        ///   Update items
        /// </summary>
        Update = 2,
        /// <summary>
        ///   Delete items
        /// </summary>
        Delete = 3,
        AddOrUpdate = 4,
        /// <summary>
        ///   Drop the items' connection to the data model, keeping the items
        /// </summary>
        DropConnection = 5
    }
}
