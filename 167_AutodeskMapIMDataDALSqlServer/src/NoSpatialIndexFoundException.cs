/*
 * An exception for a spatial attribute that has no spatial index. Its message names the
 * attribute's table and the attribute itself. The serialization constructor lets the exception
 * cross serialization boundaries.
 */
using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.SqlServer.Properties;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.DAL.SqlServer
{
    [Serializable]
    public class NoSpatialIndexFoundException : IndustryModelException, IConfigurationRelatedException
    {
        /// <summary>
        /// The base constructor runs before the body, so a null attribute passes a null message to
        /// the base and only then gets its ArgumentNullException. An attribute with no table shows
        /// an empty table name in the message.
        /// </summary>
        internal NoSpatialIndexFoundException(IAttribute attribute)
            : base(attribute == null
               ? null
               : string.Format(Resources.NoSpatialIndexFound,
                               attribute.Table == null ? string.Empty : attribute.Table.Name,
                               attribute.Name))
        {
            if (attribute == null)
                throw new ArgumentNullException("attribute");
        }

        protected NoSpatialIndexFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
