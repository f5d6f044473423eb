/*
 * Signs in to a vault server with an access token taken from an Autodesk account, and decides by a
 * licensing agent which sign-in call is used. The three constructors differ only in how they set
 * that agent: a read-only flag gives None or Client, an explicit agent is stored as given, and an
 * ID token gives Token. SignIn builds one delegate for each kind of sign-in call and hands them
 * all to the base SignInHelper, together with the agent. The agent also drives
 * RequiresClientLicense.
 */
using Autodesk.Connectivity.Extensibility.Framework;
using System;
using System.ComponentModel;
using Autodesk.Connectivity.WebServices;

namespace Autodesk.Connectivity.WebServicesTools
{
    /// <summary>
    /// Credential type for users who signed in via Autodesk account.
    /// </summary>
    public sealed class AutodeskAuthCredentials : WebServiceCredentialsBase
    {
        public IAutodeskAccount AutodeskAccount { get; }
        /// <summary>
        /// Every constructor assigns this field, so the agent actually used is always the one the
        /// constructor chose.
        /// </summary>
        private readonly LicensingAgent m_licensingAgent = LicensingAgent.Client;
        
        public AutodeskAuthCredentials(ServerIdentities serverIdentity, string vaultName, bool readOnly, IAutodeskAccount autodeskAccount)
            : base(serverIdentity, null, vaultName, null)
        {
            AutodeskAccount = autodeskAccount;
            // Read-only sign-in maps to the None agent (the read-only sign-in), which also means no client license is
            // required.
            m_licensingAgent = readOnly? LicensingAgent.None: LicensingAgent.Client;
        }
        
        public AutodeskAuthCredentials(ServerIdentities serverIdentity, string vaultName, IAutodeskAccount autodeskAccount, LicensingAgent licensingAgent = LicensingAgent.Client)
            : base(serverIdentity, null, vaultName, null)
        {
            AutodeskAccount = autodeskAccount;
            m_licensingAgent = licensingAgent;
        }
        
        /// <summary>
        /// The ID token goes to the base constructor. The Token path in SignIn then reads it back
        /// as m_autodeskIdToken.
        /// </summary>
        public AutodeskAuthCredentials(ServerIdentities serverIdentity, string vaultName, IAutodeskAccount autodeskAccount, string autodeskIdToken)
            : base(serverIdentity, null, vaultName, autodeskIdToken)
        {
            AutodeskAccount = autodeskAccount;
            m_licensingAgent = LicensingAgent.Token;
        }

        public override bool RequiresSignIn
        {
            get { return true; }
        }

        public override bool RequiresSignOut
        {
            get { return true; }
        }

        public override bool SupportsSignIn
        {
            get { return true; }
        }

        public override bool SupportsSignOut
        {
            get { return true; }
        }

        public override bool RequiresClientLicense
        {
            // Only the Client agent on a login that is not a no-vault login needs a license. None,
            // which is the read-only case, and Token both give false.
            get { return !IsNoVaultLogin() && m_licensingAgent == LicensingAgent.Client; }
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Session SignIn(AuthService authSvc, WinAuthService winAuthSvc, AutodeskAuthService autodeskAuthSvc)
        {
            if (AutodeskAccount == null)
                throw new ExtensionException(ErrorCodes.AUTODESK_CREDENTIALS_USE, "Autodesk account must not be null");

            // The token is fetched once, before any delegate runs, and each delegate captures this
            // same value. A null or empty token stops sign-in here.
            var token = AutodeskAccount.GetAccessToken();
            if (string.IsNullOrEmpty(token))
                throw new ExtensionException(ErrorCodes.AUTODESK_CREDENTIALS_USE, "Token obtained from Autodesk account must not be null");

            Func<string, Session> signIn = v => autodeskAuthSvc.SignIn(token, v, autodeskAuthSvc.Session?.Id);
            // For Token, the sign-in licenses with the ID token. Every other agent gets a license
            // using the account access token.
            Func<string, Session> signInAndLicense = m_licensingAgent == LicensingAgent.Token ? (Func<string, Session>)(v => autodeskAuthSvc.SignInWithLicense(m_autodeskIdToken, v, authSvc.Session?.Id)) : 
                                                                                                (v => autodeskAuthSvc.SignInGetLicense(token, v, autodeskAuthSvc.Session?.Id));
            Func<string, Session> signInReadOnly = v => autodeskAuthSvc.SignInReadOnly(token, v, autodeskAuthSvc.Session?.Id);
            Func<Session> signIn2 = () => autodeskAuthSvc.SignIn2(token, autodeskAuthSvc.Session?.Id);
            
            // The base helper receives all four delegates plus the agent, and its return value is
            // this method's result.
            return SignInHelper(m_licensingAgent, signIn, signInAndLicense, signInReadOnly, signIn2);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SignOut(AuthService authSvc, WinAuthService winAuthSvc, AutodeskAuthService autodeskAuthSvc)
        {
            // Ends the session held by authSvc. The Autodesk auth service passed in is not used
            // here.
            authSvc.SignOut(authSvc.Session.Id);
        }
    }    
}
