using System;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// What an application logs in with: the user, the password, the connection to the system
    /// database and the workspace to open. A login plug-in hands it out; the application keeps it
    /// for re-opening the workspace and drops it when it closes.
    /// </summary>
    public class LoginInfo : IDisposable
    {
        public LoginInfo(string username, string password, ConnectionIdentifier connectionIdentifier, string workspace)
        {
            Username = username;
            Password = password;
            ConnectionIdentifier = connectionIdentifier;
            Workspace = workspace;
        }

        public string Username { get; private set; }

        public string Password { get; private set; }

        public ConnectionIdentifier ConnectionIdentifier { get; private set; }

        public string Workspace { get; set; }

        /// <summary>
        /// Forgets the password and the connection.
        /// </summary>
        public void Dispose()
        {
            Password = null;
            ConnectionIdentifier = null;
        }
    }
}
