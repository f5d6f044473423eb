/*
 * Abstract base for the plane-geometry exceptions; it forwards each constructor to
 * IndustryModelException and fixes the response they report.
 */
using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.PlaneGeometry
{
    [Serializable]
    public abstract class PlaneGeometryException : IndustryModelException
    {
        protected PlaneGeometryException()
        {
        }

        protected PlaneGeometryException(string message) : base(message)
        {
        }

        protected PlaneGeometryException([NotNull] string message, [CanBeNull] System.Exception innerException)
            : base(message, innerException)
        {
        }

        protected PlaneGeometryException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Every derived exception reports Response.Recalculate unless a subclass overrides this
        /// again; the subclasses in InvalidGeometryException.cs do not.
        /// </summary>
        protected override Response? FixedResponse => Response.Recalculate;
    }
}
