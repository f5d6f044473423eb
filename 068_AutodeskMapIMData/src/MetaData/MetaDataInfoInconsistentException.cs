using System;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.MetaData
{
    /// <summary>
    /// Thrown when the meta-data description of an entry type does not fit its table or the
    /// loaded data (for example the primary key field is missing, lazy or writable).
    /// </summary>
    [Serializable]
    public class MetaDataInfoInconsistentException : IndustryModelException
    {
        internal MetaDataInfoInconsistentException(Type entryType)
            : base(string.Format(System.Globalization.CultureInfo.CurrentCulture, "The meta-data description of {0} does not fit its table.", entryType))
        {
            EntryType = entryType;
        }

        protected MetaDataInfoInconsistentException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }

        /// <summary>The entry type whose description is inconsistent.</summary>
        public Type EntryType { get; private set; }
    }
}
