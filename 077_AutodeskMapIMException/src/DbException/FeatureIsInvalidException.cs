/*
 * Reports an invalid feature geometry with a fixed resource message; the protected constructor
 * lets subclasses substitute their own text.
 */
#nullable enable

namespace Autodesk.Map.IM.Exception.DbException
{
    using System;
    using Autodesk.Map.IM.Exception.Properties;
    using System.Runtime.Serialization;

    [Serializable()]
    public class FeatureIsInvalidException : DatabaseException
    {
        /// <summary>
        /// Chains with an empty command text.
        /// </summary>
        public FeatureIsInvalidException(Exception innerEx) : this(innerEx, string.Empty)
        {
        }

        public FeatureIsInvalidException(Exception innerException, string commandText)
            : base(
                   Resources.MessageGeometryIsInvalid,
                   innerException, commandText)
        {
        }

        protected FeatureIsInvalidException(string message, Exception innerException,
            string commandText)
            : base(message, innerException, commandText)
        {
        }

        protected FeatureIsInvalidException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }

        /// <summary>
        /// For example, a message starting "!RESPONSE!LogoutUser!" gives LogoutUser, while one
        /// without the tag gives AbortAction.
        /// </summary>
        protected internal override Response? FixedResponse => this.ResponseFlags ?? Response.AbortAction;
    }
}
