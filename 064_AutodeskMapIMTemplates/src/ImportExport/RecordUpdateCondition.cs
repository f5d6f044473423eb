using System;

namespace Autodesk.Map.IM.Templates.ImportExport
{
    /// <summary>
    /// Represents the condition of a record before it is updated during an import. 
    /// </summary>
    public enum RecordUpdateCondition
    {
        /// <summary>
        /// the record was not found
        /// </summary>
        NotFound = 1,

        /// <summary>
        /// the record exists
        /// </summary>
        Exist = 2,

        /// <summary>
        /// the record has been removed
        /// </summary>
        Removed = 4,

        /// <summary>
        /// the condition is unknown
        /// </summary>
        Unknown = 1073741824,

        /// <summary>
        /// the condition is unknown
        /// </summary>
        [Obsolete("Don't use - will be removed in TB2012", true)]
        Unkown = 1073741824
    }
}
