/*
 * Sealed template exception for a template ID that cannot be found.
 */
using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Data.Doc.Templates;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;

namespace Autodesk.Map.IM.Modules.ElectricNA
{
    [Serializable]
    public sealed class TemplateNotFoundException : TemplateException
    {
        private TemplateNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        /// <summary>
        /// The ID is formatted into the resource message, so the text names the missing template;
        /// the ID is not kept as a separate property.
        /// </summary>
        public TemplateNotFoundException(long id)
            : base(string.Format(Resources.exception_Template0NotFound,id))
        { }
    }
}
