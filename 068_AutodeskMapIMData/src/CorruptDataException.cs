using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.Properties;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// Thrown if the database contains corrupt data.
    /// </summary>
    [Serializable]
    [PublicAPI]
    public class CorruptDataException : IndustryModelException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CorruptDataException" /> class. 
        /// </summary>
        /// <param name="value">The corrupted value.</param>
        /// <param name="columName">Name of the colum.</param>
        /// <param name="tableName">Name of the table.</param>
        public CorruptDataException(string value, string columName, string tableName)
            : base(
                string.Format(Resources.ExceptionTextCorruptData, value, columName, tableName))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CorruptDataException" /> class with serialized data.
        /// </summary>
        /// <param name="info">The Information object.</param>
        /// <param name="context">The Context.</param>
        protected CorruptDataException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
