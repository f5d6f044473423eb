using System;

namespace Autodesk.Map.IM.Templates.ImportExport
{
    /// <summary>
    /// Represents the result of updating a record during an import. 
    /// </summary>
    public enum RecordUpdateResult
    {
        /// <summary>
        /// the record was skipped
        /// </summary>
        Skipped = 1,

        /// <summary>
        /// the record was inserted
        /// </summary>
        Inserted = 2,

        /// <summary>
        /// the record was updated
        /// </summary>
        Updated = 4,

        /// <summary>
        /// the record was deleted
        /// </summary>
        Deleted = 8,

        /// <summary>
        /// the result is unknown
        /// </summary>
        Unknown = 1073741824,

        /// <summary>
        /// the result is unknown
        /// </summary>
        [Obsolete("Don't use - will be removed in TB2012", true)]
        Unkown = 1073741824
    }
}
