using System;

namespace Autodesk.DataManagement.Client.Framework.Internal
{
    /// <summary>
    /// An error of the client framework whose message is meant for the user.
    /// </summary>
    [Serializable]
    public class ClientException : Exception
    {
        public ClientException(string message)
            : base(message)
        {
        }

        public ClientException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
