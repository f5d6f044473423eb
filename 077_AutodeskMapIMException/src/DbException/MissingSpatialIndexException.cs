using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception.Properties;

namespace Autodesk.Map.IM.Exception.DbException
{
    /// <summary>
    /// Defines the error when no index has been defined for a table that requires one.
    /// </summary>
    [Serializable]
    public sealed class MissingSpatialIndexException : SpatialException, IHasTableName, IConfigurationRelatedException
    {
        /// <summary>
        /// Passes an empty message to the base; the user text is built in Message from TableName.
        /// </summary>
        public MissingSpatialIndexException(System.Exception innerException) : base(string.Empty, innerException, string.Empty) { }

        public MissingSpatialIndexException(System.Exception innerException, string commandText) : base(string.Empty, innerException, commandText) { }

        /// <summary>
        /// Note the argument order: the table name comes first. It is used in the table-specific
        /// missing-index message.
        /// </summary>
        public MissingSpatialIndexException(string tableName, System.Exception innerException) : base(string.Empty, innerException, string.Empty) { TableName = tableName; }

        public MissingSpatialIndexException(string tableName, System.Exception innerException, string commandText) : base(string.Empty, innerException, commandText) { TableName = tableName; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MissingSpatialIndexException"/> class with serialized data.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        private MissingSpatialIndexException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        [IndustryModelExceptionExtraInfo]
        public string TableName { get; set; }

        /// <summary>
        /// Ignores the base message entirely. With no table name the generic text is used;
        /// otherwise the table name is formatted into the missing-index text.
        /// </summary>
        public override string Message
        {
            get
            {
                return string.IsNullOrEmpty(TableName) ? Resources.OperationFailedSpatialIndexMissing : string.Format(Resources.OperationFailedSpatialIndexMissingOnX, TableName);
            }
        }
    }
}
