/*
 * Sealed template exception for a feature that has no template associated with it. It takes a
 * default resource message or a custom one.
 */
using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Data.Doc.Templates;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;

namespace Autodesk.Map.IM.Modules.ElectricNA
{
    [Serializable]
    public sealed class NoTemplateAssociatedException : TemplateException
    {
        private NoTemplateAssociatedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        /// <summary>
        /// Uses the module's resource text as the message.
        /// </summary>
        public NoTemplateAssociatedException() : base(Resources.exception_ThereAreNoTemplateAssociated)
        {
        }

        /// <summary>
        /// Lets callers replace the default wording with their own message.
        /// </summary>
        public NoTemplateAssociatedException(string message)
            : base(message)
        { }
    }
}
