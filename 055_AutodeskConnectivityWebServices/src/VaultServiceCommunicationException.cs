/*
 * Serializable client exception for communication failures that carries no error code, only a
 * message, an optional inner exception and a reason.
 */
namespace Autodesk.Connectivity.WebServices
{
    using System;

    [Serializable]
    sealed public class VaultServiceCommunicationException : VaultServiceException
    {
        readonly ReasonEnum m_reason;

        public VaultServiceCommunicationException(string message)
            : base(message)
        {
        }

        public VaultServiceCommunicationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Only this constructor sets the reason; the other two leave the field at the enum
        /// default, Unknown, because Unknown is the first member and so has the value zero.
        /// </summary>
        public VaultServiceCommunicationException(string message, Exception innerException, ReasonEnum reason)
            : base(message, innerException)
        {
            this.m_reason = reason;
        }

        public ReasonEnum Reason
        {
            get
            {
                return this.m_reason;
            }
        }

        public enum ReasonEnum
        {
            Unknown,
            Unauthorized,
            ServerNotFound,
            ServiceDisposed,
            InvalidSession
        }
    }
}
