/*
 * Signs in an account that has a user name and password, turning the stored secure password into
 * text just before handing it to the auth service.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Connectivity.WebServices;

namespace Autodesk.Connectivity.WebServicesTools
{
    /// <summary>
    /// Signs in with a vault account's user name and password: into the named vault, or to the
    /// server alone when no vault is named.
    /// </summary>
    public sealed class UserPasswordCredentials : UserPasswordCredentialsBase
    {
        public UserPasswordCredentials(ServerIdentities serverIdentities, string vaultName, string userName, string password)
            : base(serverIdentities, vaultName, userName, password, null)
        {
        }

        public override bool RequiresClientLicense
        {
            get { return false; }
        }

        /// <summary>
        /// The password is read once into plain text and captured by both lambdas, which are handed
        /// to SignInHelper: one takes a vault name and calls SignIn, the other calls SignIn2. Both
        /// pass null as the old session id.
        /// </summary>
        public override Session SignIn(AuthService authSvc, WinAuthService winAuthSvc, AutodeskAuthService autodeskAuthSvc)
        {
            string password = ToPlainText(Password);
            return SignInHelper(
                vault => authSvc.SignIn(UserName, password, vault, null),
                () => authSvc.SignIn2(UserName, password, null));
        }

        private static string ToPlainText(System.Security.SecureString secure)
        {
            // Copies the secure string to unmanaged memory; the finally block zeroes and frees
            // that copy even if reading it back throws.
            IntPtr pointer = Marshal.SecureStringToGlobalAllocUnicode(secure);
            try
            {
                return Marshal.PtrToStringUni(pointer);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(pointer);
            }
        }
    }
}
