using System;
using System.Runtime.Serialization;

namespace Autodesk.Map.IM.CER
{
    /// <summary>
    /// The error report file could not be written.
    /// </summary>
    [Serializable]
    public class CreateDMPException : System.Exception
    {
        public CreateDMPException(string message, System.Exception innerException) : base(message, innerException) { }

        protected CreateDMPException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// The product name or version for the error report could not be read.
    /// </summary>
    [Serializable]
    public class GetProductInfoException : System.Exception
    {
        public GetProductInfoException(string message, System.Exception innerException) : base(message, innerException) { }

        protected GetProductInfoException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// The written error report could not be filed into the report folder.
    /// </summary>
    [Serializable]
    public class SendCERException : System.Exception
    {
        public SendCERException(string message, System.Exception innerException) : base(message, innerException) { }

        protected SendCERException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// The metrics file could not be read or written.
    /// </summary>
    [Serializable]
    public class UpdateMetricsException : System.Exception
    {
        public UpdateMetricsException(string message, System.Exception innerException) : base(message, innerException) { }

        protected UpdateMetricsException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
