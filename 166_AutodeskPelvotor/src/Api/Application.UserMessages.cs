using System;

namespace Autodesk.Pelvotor.Api
{
    public static partial class Application
    {
        /// <summary>
        /// A message posted to the host's message center, handed on by the message-center handler.
        /// </summary>
        public static event EventHandler<UserMessageEventArgs> UserMessage;

        internal static void RaiseUserMessage(UserMessageEventArgs e)
        {
            EventHandler<UserMessageEventArgs> handler = UserMessage;
            if (handler != null)
            {
                handler(null, e);
            }
        }
    }
}
