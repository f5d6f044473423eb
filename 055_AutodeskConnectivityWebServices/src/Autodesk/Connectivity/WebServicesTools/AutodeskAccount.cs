/*
 * Wraps a single-sign-on service behind static calls. Each public method of AutodeskAccount builds
 * a fresh SsoAccount, then reads one property or runs one action on it. The SsoAccount constructor
 * first initializes the SSO service with the configured endpoint type and the process main window
 * handle. SsoAccount fetches the IDServicesManaged instance lazily and sends every query through
 * it, so neither class holds login state of its own.
 */
using System;
using Autodesk.Connectivity.WebServices;
using Autodesk.Connectivity.IDServicesWrapper;

namespace Autodesk.Connectivity.WebServicesTools
{
    /// <summary>
    /// Static entry points for the single-sign-on account
    /// </summary>
    public static class AutodeskAccount
    {
        /// <summary>
        /// Returns null without contacting SSO when DarkSkyEnabled is set, and also returns null
        /// when login fails; otherwise it returns the signed-in account.
        /// </summary>
        public static IAutodeskAccount Login (IntPtr hwnd)
        {
            if (WebServiceFlags.DarkSkyEnabled)
                return null;

            SsoAccount ssoAccount = new SsoAccount();
            if (!ssoAccount.Login())
            {
                return null;
            }

            return ssoAccount;
        }

        /// <summary>
        /// The bool from LogOut is not passed back; the account object is returned in every case.
        /// </summary>
        public static IAutodeskAccount LogOut(IntPtr hwnd)
        {
            SsoAccount ssoAccount = new SsoAccount();
            ssoAccount.LogOut();
            return ssoAccount;
        }

        public static bool IsLoggedIn()
        {
            SsoAccount ssoAccount = new SsoAccount();
            return ssoAccount.IsLoggedIn;
        }

        public static bool IsLoginValid()
        {
            SsoAccount ssoAccount = new SsoAccount();
            return ssoAccount.IsLoginValid;
        }

        public static string GetOAuthToken()
        {
            SsoAccount ssoAccount = new SsoAccount();
            return ssoAccount.GetAccessToken();
        }

        public static string GetUserId()
        {
            SsoAccount ssoAccount = new SsoAccount();
            return ssoAccount.AccountId;
        }

        public static string GetUserEmail()
        {
            SsoAccount ssoAccount = new SsoAccount();
            return ssoAccount.AccountEmail;
        }
    }

    /// <summary>
    /// Implementation of IAutodeskAccount using SSO
    /// </summary>
    class SsoAccount : IAutodeskAccount
    {
        private IDServicesManaged m_sso;
        /// <summary>
        /// Fetches the instance on the first call and reuses it for every later call on this
        /// object.
        /// </summary>
        private IDServicesManaged GetSsoService()
        {
            if (m_sso == null)
            {
                m_sso = IDServicesManaged.GetInstance();
            }

            return m_sso;
        }

        /// <summary>
        /// Initialization runs here, before any member of the account can be read.
        /// </summary>
        internal SsoAccount()
        {
            IntPtr hwnd = IntPtr.Zero;
            // Refresh drops cached process data so MainWindowHandle is current. If the query
            // throws, or the process has no main window, the handle passed on stays IntPtr.Zero.
            try
            {
                System.Diagnostics.Process proc = System.Diagnostics.Process.GetCurrentProcess();
                proc.Refresh();
                hwnd = proc.MainWindowHandle;
            }
            catch (Exception) { }

            GetSsoService().Initialize((int)EndpointConfiguration.GetEndpointType(), hwnd);
        }


        public string AccountId
        {
            get
            {
                // Each read asks the service again for user info rather than caching it.
                return GetSsoService().GetUserInfo().Id;
            }
        }

        public string AccountEmail
        {
            get
            {
                return GetSsoService().GetUserInfo().Email;
            }
        }

        public string AccountDisplayName
        {
            get
            {
                return GetSsoService().GetUserInfo().Name;
            }
        }

        public bool IsLoggedIn
        {
            get
            {
                return GetSsoService().IsLoggedIn();
            }
        }

        public bool IsLoginValid
        {
            get
            {
                return GetSsoService().IsLoginValid();
            }
        }

        public string GetAccessToken()
        {
            return GetSsoService().GetOAuth2AccessToken();
        }

        internal bool Login()
        {
            // An existing session is reused only when it is both logged in and still valid;
            // otherwise LogIn is attempted and its result returned.
            if (GetSsoService().IsLoggedIn() && GetSsoService().IsLoginValid())
                return true;

            return GetSsoService().LogIn();
        }

        internal bool LogOut()
        {
            return GetSsoService().LogOut();
        }
    }
}
