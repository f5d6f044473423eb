/*
 * Reports that no row with a given record id was found in a table. The constructor passes no
 * message to the base class, so only TableName and RecordId carry the details. A null table name
 * is stored as an empty string.
 */
using System;

namespace Autodesk.Map.IM.ImportExport.Exceptions {
    /// <summary>
    /// Summary description for DataRowNotFoundException.
    /// </summary>
    [Serializable]
    public class DataRowNotFoundException : ExportNodeNotFoundException {

        private long recordId;

        /// <summary>
        /// Don't use - call DataRowNotFoundException(string tableName, long) instead
        /// </summary>
        [Obsolete("Don't use directly - use DataRowNotFoundException(string tableName, long) instead",true)]
        public DataRowNotFoundException() : this(string.Empty,0) {
            // Unreachable in practice, since the obsolete-as-error attribute stops any call from
            // compiling.
            return;
        }

        public DataRowNotFoundException(string tableName, long recordId)
        {
            this.TableName = tableName ?? string.Empty;
            this.recordId = recordId;
        }

        public string TableName { get; private set; }

        public long RecordId { get { return recordId; } }
    }
}
