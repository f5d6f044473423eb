/*
 * Abstract base for this module's exceptions, built on IndustryModelException. Its protected
 * constructors cover deserialization, a message alone, and a message with an inner exception.
 */
namespace Autodesk.Map.IM.Modules.Common {
    [System.Serializable]
    public abstract class ModuleException : Autodesk.Map.IM.Exception.IndustryModelException {
        protected ModuleException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {
        }

        protected ModuleException(string message) : base(message) {
        }

        protected ModuleException(string message, System.Exception innerException) : base(message, innerException) {
        }
    }
}
