/*
 * Serializable exception raised when no template exists for a component; it carries that component
 * and names it, with its runtime type, in the message.
 */
using System;
using System.Runtime.Serialization;

namespace Autodesk.IndustryModelEditor.ObjectToStringTemplate
{
    [Serializable]
    public class MissingTemplateException : System.ApplicationException
    {
        private readonly object component;
        protected MissingTemplateException() { }
        protected MissingTemplateException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// component.GetType() runs while building the message, so a null component fails with
        /// NullReferenceException.
        /// </summary>
        public MissingTemplateException(object component)
            : base(string.Format("Template not found for \"{0}\" ({1})"
                            , component, component.GetType().FullName))
        {
            this.component = component;
        }

        public object Component
        {
            get { return component; }
        }
    }
}
