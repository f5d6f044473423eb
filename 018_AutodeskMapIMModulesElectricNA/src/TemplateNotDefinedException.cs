/*
 * Sealed template exception for a template that has not been defined; callers supply the whole
 * message.
 */
using System;
using System.Runtime.Serialization;

namespace Autodesk.Map.IM.Modules.ElectricNA
{
    [Serializable]
    public sealed class TemplateNotDefinedException : TemplateException
    {
        /// <summary>
        /// Private because only .NET deserialization calls it.
        /// </summary>
        private TemplateNotDefinedException(SerializationInfo info, StreamingContext context)
            : base(info,context)
        { }

        public TemplateNotDefinedException(string message): base(message)
        {}


    }
}
