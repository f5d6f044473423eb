/*
 * Sealed template error that carries only a caller-supplied message, with a private constructor
 * used for deserialization.
 */
using System.Runtime.CompilerServices;

namespace Autodesk.Map.IM.Modules.Common {
    [System.Serializable]
    public sealed class TemplateNotDefinedException : TemplateException {
        private TemplateNotDefinedException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) {
        }

        public TemplateNotDefinedException(string message) : base(message) {
        }
    }
}
