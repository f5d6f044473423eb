/*
 * Sealed template error whose message is a resource text with the missing template's ID filled in.
 */
namespace Autodesk.Map.IM.Modules.Common {
    [System.Serializable]
    public sealed class TemplateNotFoundException : TemplateException {
        private TemplateNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) {
        }

        public TemplateNotFoundException(long id) : base(string.Format(Properties.Resources.ExceptionTextTemplate0NotFound, id)) {
        }
    }
}
