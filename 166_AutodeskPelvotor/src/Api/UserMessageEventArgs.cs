/*
 * Carries one host message to message-center handlers as fixed, read-only values: id, source,
 * category, text, extended text and flags.
 */
using System;

namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// A message posted to the host's message center: its id, source, category, text, details and
    /// flags, as the message-center handler receives them.
    /// </summary>
    public class UserMessageEventArgs : EventArgs
    {
        private readonly string m_internalId;
        private readonly string m_source;
        private readonly MessageCenterCategory m_category;
        private readonly string m_message;
        private readonly string m_extendedMessage;
        private readonly int m_flags;

        /// <summary>
        /// The constructor is internal, so only this library builds instances. Values are stored as
        /// given, with no null checks, so any string property can be null.
        /// </summary>
        internal UserMessageEventArgs(string internalId, string source, MessageCenterCategory category, string message, string extendedMessage, int flags)
        {
            m_internalId = internalId;
            m_source = source;
            m_category = category;
            m_message = message;
            m_extendedMessage = extendedMessage;
            m_flags = flags;
        }

        public string InternalId { get { return m_internalId; } }

        public string Source { get { return m_source; } }

        public MessageCenterCategory Category { get { return m_category; } }

        public string Message { get { return m_message; } }

        public string ExtendedMessage { get { return m_extendedMessage; } }

        /// <summary>
        /// Returned as the raw integer; no meaning is given to its bits here.
        /// </summary>
        public int Flags { get { return m_flags; } }
    }
}
