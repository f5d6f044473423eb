/*
 * Wraps another credentials object and forwards its server identity, vault name, support flags and
 * sign-in/out calls, while keeping a Session of its own. The Requires* members are always false,
 * so the wrapper itself never asks to be signed in, signed out or licensed. The session comes from
 * the public constructor or from the most recent SignIn through this wrapper.
 */
using Autodesk.Connectivity.Extensibility.Framework;
using System.ComponentModel;
using System.Net;
using Autodesk.Connectivity.WebServices;

namespace Autodesk.Connectivity.WebServicesTools
{
    /// <summary>
    /// This wraps a set of credentials and provides a session object not available by all WebServiceCredentials derivative.
    /// </summary>
    public sealed class ContainerCredentials : IWebServiceCredentials
    {
        private readonly IWebServiceCredentials m_innerCredentials;
        private Session m_session;

        internal ContainerCredentials(IWebServiceCredentials innerCredentials)
        {
            // A wrapped container is unwrapped to its inner credentials, so containers never nest
            // more than one level. The session of the unwrapped container is not carried over.
            var c = innerCredentials as ContainerCredentials;
            if(c != null)
            {
                m_innerCredentials = c.m_innerCredentials;
            }
            else
            {
                m_innerCredentials = innerCredentials;
            }
        }

        public ContainerCredentials(IWebServiceCredentials innerCredentials, Session session)
            : this(innerCredentials)
        {
            // The session is kept as a new Session object built from the one passed in, not as
            // that same reference.
            m_session = new Session(session); 
        }

        public override ServerIdentities ServerIdentities
        {
            get { return m_innerCredentials.ServerIdentities; }
        }

        public override string VaultName
        {
            get { return m_innerCredentials.VaultName; }
        }

        public override bool RequiresSignIn
        {
            get { return false; }
        }

        public override bool RequiresSignOut
        {
            get { return false; }
        }

        public override bool SupportsSignIn
        {
            get { return m_innerCredentials.SupportsSignIn; }
        }

        public override bool SupportsSignOut
        {
            get { return m_innerCredentials.SupportsSignOut; }
        }

        public override bool RequiresClientLicense
        {
            get { return false; }
        }

        public override Session Session
        {
            get { return m_session; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Session SignIn(AuthService authSvc, WinAuthService winAuthSvc, AutodeskAuthService autodeskAuthSvc)
        {
            // The returned session is cached, so the Session property reflects the latest sign-in
            // made through the wrapper.
            m_session = m_innerCredentials.SignIn(authSvc, winAuthSvc, autodeskAuthSvc);
            return m_session;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SignOut(AuthService authSvc, WinAuthService winAuthSvc, AutodeskAuthService autodeskAuthSvc)
        {
            // Sign-out is forwarded, but m_session is left as it is.
            m_innerCredentials.SignOut(authSvc, winAuthSvc, autodeskAuthSvc);
        }

        public override NetworkCredential WindowsAuthenticationNonDefaultCredentials
        {
            get { return m_innerCredentials.WindowsAuthenticationNonDefaultCredentials; }
        }
    }
}
