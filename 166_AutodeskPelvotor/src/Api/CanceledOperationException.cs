using System.Runtime.Serialization;
using System;
namespace Autodesk.Pelvotor.Api {
    /// <summary>
    /// Serializable, with the protected serialization constructor, so the exception can be carried
    /// across application domain or remoting boundaries without losing its message.
    /// </summary>
    [System.Serializable]
    public class CanceledOperationException : System.Exception {
        // Constructor.
        protected CanceledOperationException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
       
        // Creates a new CanceledOperationException with its message 
        // string and inner exception set to the given message and
        // inner exception.
        public CanceledOperationException(string message, Exception innerException)
            : base(message, innerException) {}

         // Creates a new CanceledOperationException with its message 
        // string set to the given message.
        public CanceledOperationException(string message)
            : base(message) {}
        
        // Creates a new CanceledOperationException with its message 
        // string set to the empty string ("") and its inner 
        // exception set to null.
        public CanceledOperationException() {}

    }
}
