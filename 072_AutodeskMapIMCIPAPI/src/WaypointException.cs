/*
 * Abstract base for waypoint exceptions that adds nothing to IndustryModelException and only
 * forwards each constructor, including the serialization one used when deserializing.
 */
using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.CIP.API
{
    [Serializable]
    public abstract class WaypointException : IndustryModelException
    {
        protected WaypointException(string message)
            : base(message)
        {
        }

        protected WaypointException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }

        protected WaypointException(string message, params string[] parameters)
            : base(message, parameters)
        {
        }

        /// <summary>
        /// Unlike the overload without an inner exception, this one formats the message itself with
        /// string.Format, so a placeholder index beyond the supplied parameters throws
        /// FormatException.
        /// </summary>
        protected WaypointException(string message, System.Exception innerException, params string[] parameters)
            : base(string.Format(message, parameters), innerException)
        {
        }

        protected WaypointException(
            SerializationInfo info,
            StreamingContext context
        ) : base(info, context)
        {
        }
    }
}
