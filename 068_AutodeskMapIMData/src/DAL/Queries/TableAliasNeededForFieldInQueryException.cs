using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.DAL.Queries
{
    /// <summary>
    /// Thrown when an alias is required for a column.
    /// </summary>
    [Serializable]
	public class TableAliasNeededForFieldInQueryException : IndustryModelException
	{
		/// <summary>
        /// Initializes a new instance of the <see cref="TableAliasNeededForFieldInQueryException"/> class,
		/// when the alias is missed for a column.
		/// </summary>
		/// <param name="name">Name of the field which requires table alias name.</param>
		public TableAliasNeededForFieldInQueryException(string name)
			: base(string.Format(Autodesk.Map.IM.Data.Properties.Resources.ExceptionTextTableAliasNeededForField, name))
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="TableAliasNeededForFieldInQueryException"/> class.
        /// </summary>
        /// <param name="info">The information.</param>
        /// <param name="context">The context.</param>
        protected TableAliasNeededForFieldInQueryException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            
        }
    }
}
