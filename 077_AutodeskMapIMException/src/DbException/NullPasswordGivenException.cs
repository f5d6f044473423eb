using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception.Properties;

namespace Autodesk.Map.IM.Exception.DbException
{
    /// <summary>
    /// Defines the error that the workflow of Data Manager has tried to connect to the database without providing a password. 
    /// </summary>
    [Serializable]
    public sealed class NullPasswordGivenException : DatabaseException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NullPasswordGivenException"/> class with the specified inner exception.
        /// </summary>
        /// <param name="innerException">The exception that is the cause of the current exception.  If the <i>innerEx</i> parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public NullPasswordGivenException(System.Exception innerException) : base(Resources.NullPasswordGiven, innerException, string.Empty) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="NullPasswordGivenException"/> class with serialized data.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        private NullPasswordGivenException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
