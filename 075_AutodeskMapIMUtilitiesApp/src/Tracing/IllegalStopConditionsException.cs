/*
 * Exception that FindConnected throws when its stop conditions contain a cost condition on edges;
 * its message comes from the resources, and the private constructor supports deserialization.
 */
using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Utilities.App;

namespace Autodesk.Map.IM.Utilities.App.Tracing
{
    [Serializable]
    public sealed class IllegalStopConditionsException : TracingException
    {
        #region Constructor

        internal IllegalStopConditionsException()
            : base(Properties.Resources.ExceptionTextIllegalSearchConditionType)
        { }

        private IllegalStopConditionsException(SerializationInfo info, StreamingContext context) : base(info, context)
        { }

        #endregion
    }
}
