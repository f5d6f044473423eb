using Autodesk.Connectivity.WebServicesTools;
using Autodesk.DataManagement.Client.Framework.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using System.ComponentModel;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal.ExtensionMethods
{
    /// <summary>
    /// Provides useful extension methods for <see cref="Connection"/> objects.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public static class ConnectionExtensionMethods
    {
        /// <summary>
        /// Returns this connection's <see cref="WebServiceManager"/> object if it can,
        /// otherwise throws a <see cref="ClientException"/>.
        /// </summary>
        /// <returns>The connection's web service manager.</returns>
        public static WebServiceManager GetWebServiceManagerOrThrow(this Connection conn)
        {
            // A null manager means the connection has no logged-in session. Callers get a
            // ClientException with the localized not-logged-in message instead of a later
            // NullReferenceException.
            var mgr = conn.WebServiceManager;
            if(mgr == null)
            {
                throw new ClientException(Resource.notLoggedIn);
            }

            // A non-null result is guaranteed, so callers need no null check.
            return mgr;
        }
    }
}
