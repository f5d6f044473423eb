/*
 * Reports an operation on a locked feature, using a fixed resource message or a subclass's own
 * text via the protected constructor. FixedResponse is inherited from DatabaseException, so it is
 * null unless the message begins with a "!RESPONSE!" flag list.
 */
#nullable enable

namespace Autodesk.Map.IM.Exception.DbException
{
    using System;
    using System.Runtime.Serialization;
    using Autodesk.Map.IM.Exception.Properties;

    [Serializable()]
    public class FeatureLockedException : DatabaseException, IDatabaseOperationException
    {
        public FeatureLockedException(Exception innerEx) : this(innerEx, string.Empty)
        {
        }

        public FeatureLockedException(Exception innerException, string commandText)
            : base(Resources.FeatureLockedExceptionText, innerException, commandText)
        {
        }

        protected FeatureLockedException(string message, Exception innerException,
            string commandText)
            : base(message, innerException, commandText)
        {
        }

        protected FeatureLockedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
