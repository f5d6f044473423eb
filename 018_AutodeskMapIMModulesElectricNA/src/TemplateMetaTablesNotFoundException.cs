/*
 * Sealed template exception for template meta tables that are missing or not loaded;
 * FeatureRules.TemplatePlugIn throws it.
 */
using System;
using System.Runtime.Serialization;

namespace Autodesk.Map.IM.Modules.ElectricNA
{
    [Serializable]
    public sealed class TemplateMetaTablesNotFoundException : TemplateException
    {
        /// <summary>
        /// Used only by .NET deserialization.
        /// </summary>
        private TemplateMetaTablesNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        public TemplateMetaTablesNotFoundException(string message)
            : base(message)
        { }


    }
}
