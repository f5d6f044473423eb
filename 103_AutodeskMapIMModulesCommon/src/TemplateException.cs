/*
 * Base for the template errors, extended by the sealed template exceptions here; it can also be
 * thrown directly with a message.
 */
namespace Autodesk.Map.IM.Modules.Common {
    [System.Serializable]
    public class TemplateException : ModuleException {
        protected TemplateException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) {
        }

        public TemplateException(string message)
            : base(message) {
        }
    }
}
