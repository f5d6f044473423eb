using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.DAL.Queries
{
    /// <summary>
    /// Thrown when given field does not exist in any tables of the query.
    /// </summary>
    [Serializable]
	public class TableNotFoundForFieldInQueryException : IndustryModelException
	{
		/// <summary>
        /// Initializes a new instance of the <see cref="TableNotFoundForFieldInQueryException"/> class,
        /// when the query doesn't contain any table for given field.
		/// </summary>
		/// <param name="name">Name of the field for which there is no table in the query.</param>
		public TableNotFoundForFieldInQueryException(string name)
			:base(string.Format(Autodesk.Map.IM.Data.Properties.Resources.ExceptionTextTableNotFoundForField, name))
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="TableNotFoundForFieldInQueryException"/> class.
        /// </summary>
        /// <param name="info">The information.</param>
        /// <param name="context">The context.</param>
        protected TableNotFoundForFieldInQueryException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            
        }
    }
}
