/*
 * Sealed template error for missing template meta tables that carries only the caller's message;
 * deserialization goes through the private constructor.
 */
namespace Autodesk.Map.IM.Modules.Common {
    [System.Serializable]
    public sealed class TemplateMetaTablesNotFoundException : TemplateException {
        private TemplateMetaTablesNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) {
        }

        public TemplateMetaTablesNotFoundException(string message)
            : base(message) {
        }
    }
}
