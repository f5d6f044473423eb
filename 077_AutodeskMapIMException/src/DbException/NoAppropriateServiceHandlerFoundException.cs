/*
 * Reports that no service handler matched, reusing the connectivity exception's message
 * constructor with a fixed resource text. It inherits that parent's FixedResponse of LogoutUser,
 * whatever flags the message carries.
 */
#nullable enable

namespace Autodesk.Map.IM.Exception.DbException
{
    using System;
    using System.Runtime.Serialization;
    using Autodesk.Map.IM.Exception.Properties;

    [Serializable()]
    public sealed class NoAppropriateServiceHandlerFoundException : DatabaseConnectivityException
    {
        public NoAppropriateServiceHandlerFoundException(Exception innerException)
            : base(Resources.NoAppropriateServiceHandlerFound, innerException, string.Empty)
        {
        }

        public NoAppropriateServiceHandlerFoundException(Exception innerException, string commandText)
            : base(Resources.NoAppropriateServiceHandlerFound, innerException, commandText)
        {
        }

        private NoAppropriateServiceHandlerFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
