using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.DAL.Queries
{
    /// <summary>
    /// Thrown when alias of table doesn't exists in the given query.
    /// </summary>
    [Serializable]
	public class NoSuchTableAliasInQueryException : IndustryModelException
	{
		/// <summary>
        /// Initializes a new instance of the <see cref="NoSuchTableAliasInQueryException"/> class,
		/// when the alias of requested table does not exist in the query.
		/// </summary>
		/// <param name="alias">Alias of the requested table which does not exist in the query.</param>
		public NoSuchTableAliasInQueryException(string alias)
			: base(string.Format(Autodesk.Map.IM.Data.Properties.Resources.ExceptionTextTableAliasNotInQuery, alias))
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="NoSuchTableAliasInQueryException"/> class.
        /// </summary>
        /// <param name="info">The information.</param>
        /// <param name="context">The context.</param>
        protected NoSuchTableAliasInQueryException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            
        }
    }
}
