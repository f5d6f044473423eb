/*
 * Specializes the not-modifiable-in-job exception with its own resource message, passed through
 * the parent's protected constructor. It inherits the parent's Message formatting, which fills
 * "{0}" with the feature class name, and its AbortAction fallback response.
 */
#nullable enable

namespace Autodesk.Map.IM.Exception.DbException
{
    using System;
    using System.Runtime.Serialization;
    using Autodesk.Map.IM.Exception.Properties;

    [Serializable()]
    public class FeatureClassNotInJobException : FeatureClassNotModifiableInJobException
    {
        public FeatureClassNotInJobException(Exception innerException)
            : this(innerException, string.Empty)
        {
        }

        public FeatureClassNotInJobException(Exception innerException, string commandText)
            : base(Resources.FeatureClassNotInJob, innerException, commandText)
        {
        }

        protected FeatureClassNotInJobException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
