/*
 * Serializable base exception for template errors, derived from ElectricException. The sealed
 * template exceptions in this module inherit from it.
 */
using System;
using System.Runtime.Serialization;
using JetBrains.Annotations;
using Autodesk.Map.IM.Modules.Electric.Common;

namespace Autodesk.Map.IM.Modules.ElectricNA
{
    [Serializable]
    public class TemplateException : ElectricException
    {
        /// <summary>
        /// Protected so that each sealed template exception can pass its serialization data up to
        /// ElectricException.
        /// </summary>
        protected TemplateException([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        {}

        public TemplateException(string message)
            :base(message)
        { }

       
    }
}
