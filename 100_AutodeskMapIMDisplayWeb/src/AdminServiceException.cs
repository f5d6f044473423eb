/*
 * Carries the admin service's failures; TBWebConfig wraps its errors in it. The constructors only
 * forward to System.Exception, the protected one rebuilding it from serialized data as
 * [Serializable] requires.
 */
using System;
using System.Runtime.Serialization;

namespace Autodesk.Map.IM.Display.Web
{
    [Serializable]
    public class AdminServiceException : System.Exception
    {
        public AdminServiceException()
        {
        }

        public AdminServiceException(string message)
            : base(message)
        {
        }

        public AdminServiceException(string message, System.Exception inner)
            : base(message, inner)
        {
        }

        protected AdminServiceException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
