/*
 * Signals a data model that lacks a feature class or an attribute; the message names the missing
 * item.
 */
namespace Autodesk.Map.IM.Modules.Common {
    [System.Serializable]
    public class InvalidDataModelException : ModuleException {
        protected InvalidDataModelException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) {
        }

        public InvalidDataModelException(string missingFClassName)
            : base(string.Format(Properties.Resources.ExceptionTextFClassMissing, missingFClassName)) {
        }

        /// <summary>
        /// The format receives the attribute name first and the class name second, the reverse of
        /// the parameter order.
        /// </summary>
        public InvalidDataModelException(string fClassName, string missingAttributeName)
            : base(string.Format(Properties.Resources.ExceptionTextAttributeMissing, missingAttributeName, fClassName)) {
        }
    }
}
