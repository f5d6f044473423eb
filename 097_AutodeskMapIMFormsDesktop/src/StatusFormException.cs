using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Forms.Desktop
{
    /// <summary>
    /// Thrown by a status form when its job failed; InnerException is the job's exception.
    /// </summary>
    [Serializable]
    public sealed class StatusFormException : BackgroundThreadException
    {
        internal StatusFormException(System.Exception inner) : base(inner)
        {
        }

        private StatusFormException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
