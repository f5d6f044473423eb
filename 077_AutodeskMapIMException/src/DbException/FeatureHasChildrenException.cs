/*
 * Reports an operation refused because a feature still has children. Constructors take either a
 * fixed resource message with optional SQL text, or a custom message alone. With no FixedResponse
 * override, the response comes from DatabaseException's parse of "!RESPONSE!" flags in the
 * message, and is null without them.
 */
#nullable enable

namespace Autodesk.Map.IM.Exception.DbException
{
    using System;
    using System.Runtime.Serialization;
    using Autodesk.Map.IM.Exception.Properties;

    [Serializable()]
    public class FeatureHasChildrenException : DatabaseException, IDatabaseOperationException
    {
        public FeatureHasChildrenException(Exception innerEx) : this(innerEx, string.Empty)
        {
        }

        public FeatureHasChildrenException(Exception innerException, string commandText)
            : base(
                   Resources.MessageFeatureHasChildren,
                   innerException, commandText)
        {
        }

        public FeatureHasChildrenException(string message) : base(message)
        {
        }

        protected FeatureHasChildrenException(string message, Exception innerException,
            string commandText)
            : base(message, innerException, commandText)
        {
        }

        protected FeatureHasChildrenException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }
    }
}
