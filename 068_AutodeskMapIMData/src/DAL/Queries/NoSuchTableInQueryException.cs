using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.DAL.Queries
{
    /// <summary>
    /// Thrown when the requested table name does not exist in the given query.
    /// </summary>
    [Serializable]
	public class NoSuchTableInQueryException : IndustryModelException
	{
		/// <summary>
        /// Initializes a new instance of the <see cref="NoSuchTableInQueryException"/> class,
		/// when the table with specified name was not found in the query.
		/// </summary>
		/// <param name="name">Name of the requested table which does not exist in the query.</param>
		public NoSuchTableInQueryException(string name)
            : base(string.Format(Autodesk.Map.IM.Data.Properties.Resources.ExceptionTextTableNotInQuery, name))
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="NoSuchTableInQueryException"/> class.
        /// </summary>
        /// <param name="info">The information.</param>
        /// <param name="context">The context.</param>
        protected NoSuchTableInQueryException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            
        }
    }
}
