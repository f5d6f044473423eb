using Autodesk.Connectivity.WebServices;

namespace Autodesk.Connectivity.WebServicesTools
{
    /// <summary>
    /// Credentials for the services that answer without a sign-in (server identification and
    /// information): no vault, no session, no sign-in or sign-out.
    /// </summary>
    public sealed class AnonymousCredentials : WebServiceCredentialsBase
    {
        public AnonymousCredentials(ServerIdentities serverIdentities)
            : base(serverIdentities, null, null)
        {
        }

        public override bool RequiresSignIn { get { return false; } }
        public override bool RequiresSignOut { get { return false; } }
        public override bool SupportsSignIn { get { return false; } }
        public override bool SupportsSignOut { get { return false; } }
        public override bool RequiresClientLicense { get { return false; } }
    }
}
