/*
 * Holds credential objects for signing into the web services and a small wrapper for Autodesk
 * single sign-on. A credentials object keeps server identities, a vault name, an optional token
 * and the current session. SignInHelper runs one of two caller-supplied sign-in delegates, chosen
 * by whether a vault name is set, and stores the resulting session. Username and password
 * credentials keep the password in a SecureString, which PasswordSecurityHelper can copy into a
 * byte buffer and clear on Dispose. Each static AutodeskAccount call builds a new SsoAccount,
 * whose constructor initializes the sign-on service before any other call is made.
 */
namespace Autodesk.Connectivity.WebServicesTools
{
	using System;
	using System.Net;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Security;
	using System.Text;
	using Autodesk.Connectivity.WebServices;
	using Autodesk.Connectivity.Extensibility.Framework;
	using System.Runtime.InteropServices;
	using Autodesk.Connectivity.IDServicesWrapper;
	public abstract class UserPasswordCredentialsBase : WebServiceCredentialsBase
	{
		public string UserName { get; }
		protected SecureString Password { get; }
		public bool ReadOnly { get; }
		/// <summary>
		/// A null session is passed to the base, so Session stays null until a sign-in stores one.
		/// </summary>
		internal UserPasswordCredentialsBase(ServerIdentities serverIdentity, string vaultName, string userName, string password, string autodeskIdToken)
			: base(serverIdentity, null, vaultName, autodeskIdToken)
		{
			this.UserName = userName;
			this.Password = CreatePassword(password);
		}
		private SecureString CreatePassword(string password)
		{
			SecureString secureString = new SecureString();
			// A null or empty password yields an empty SecureString rather than an exception.
			bool flag = !string.IsNullOrEmpty(password);
			if (flag)
			{
				foreach (char c in password.ToCharArray())
				{
					secureString.AppendChar(c);
				}
			}
			return secureString;
		}
		public override bool RequiresSignIn
		{
			get
			{
				return true;
			}
		}
		public override bool RequiresSignOut
		{
			get
			{
				return true;
			}
		}
		public override bool SupportsSignIn
		{
			get
			{
				return true;
			}
		}
		public override bool SupportsSignOut
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// Only authSvc is used, signing out the session id held by that service; the other two
		/// services are ignored.
		/// </summary>
		public override void SignOut(AuthService authSvc, WinAuthService winAuthSvc, AutodeskAuthService autodeskAuthSvc)
		{
			authSvc.SignOut(authSvc.Session.Id);
		}
	}
	public abstract class IWebServiceCredentials
	{
		internal IWebServiceCredentials()
		{
		}
		public abstract ServerIdentities ServerIdentities { get; }
		public abstract string VaultName { get; }
		public abstract bool RequiresSignIn { get; }
		public abstract bool RequiresSignOut { get; }
		public abstract bool SupportsSignIn { get; }
		public abstract bool SupportsSignOut { get; }
		public abstract bool RequiresClientLicense { get; }
		public abstract NetworkCredential WindowsAuthenticationNonDefaultCredentials { get; }
		public abstract Session Session { get; }
		public abstract Session SignIn(AuthService authSvc, WinAuthService winAuthSvc, AutodeskAuthService autodeskAuthSvc);
		public abstract void SignOut(AuthService authSvc, WinAuthService winAuthSvc, AutodeskAuthService autodeskAuthSvc);
	}
	public abstract class WebServiceCredentialsBase : IWebServiceCredentials
	{
		/// <summary>
		/// Set by the constructor and replaced on each SignInHelper call.
		/// </summary>
		private Session m_session;
		protected string m_autodeskIdToken;
		internal WebServiceCredentialsBase(ServerIdentities serverIdentities, Session session, string vaultName, string autodeskIdToken = null)
		{
			this.ServerIdentities = serverIdentities;
			this.m_session = session;
			this.VaultName = vaultName;
			this.m_autodeskIdToken = autodeskIdToken;
		}
		public override ServerIdentities ServerIdentities { get; }
		public override Session Session
		{
			get
			{
				return this.m_session;
			}
		}
		public override string VaultName { get; }
		public override NetworkCredential WindowsAuthenticationNonDefaultCredentials
		{
			get
			{
				return null;
			}
		}
		protected Session SignInHelper(Func<string, Session> SignInVault, Func<Session> SignInNoVault)
		{
			// A null or empty VaultName selects the vault-less delegate; for example, VaultName ""
			// runs SignInNoVault() and never touches SignInVault.
			bool flag = !this.IsNoVaultLogin();
			if (flag)
			{
				this.m_session = SignInVault(this.VaultName);
			}
			else
			{
				this.m_session = SignInNoVault();
			}
			return this.Session;
		}
		protected Session SignInHelper(LicensingAgent licensingAgent, Func<string, Session> SignInClientLicense, Func<string, Session> SignInServerLicense, Func<string, Session> SignInVaultReadonly, Func<Session> SignInNoVault)
		{
			Func<string, Session> func;
			// None maps to read-only vault sign-in, Client to client licensing, and Server and
			// Token both to server licensing; any other value throws NotSupportedException before
			// any delegate runs.
			switch (licensingAgent)
			{
			case LicensingAgent.None:
				func = SignInVaultReadonly;
				break;
			case LicensingAgent.Client:
				func = SignInClientLicense;
				break;
			case LicensingAgent.Server:
			case LicensingAgent.Token:
				func = SignInServerLicense;
				break;
			default:
				throw new NotSupportedException();
			}
			// With LicensingAgent.None, the vault-less path is swapped for a delegate that throws
			// READ_ONLY_WITHOUT_VAULT, so read-only fails only when VaultName is empty, at the
			// point the delegate is invoked.
			Func<Session> func2 = ((licensingAgent == LicensingAgent.None) ? new Func<Session>(delegate ()
			{
				throw new ExtensionException(ErrorCodes.READ_ONLY_WITHOUT_VAULT, "ReadOnly not supported for vault-less sign-in");
			}) : SignInNoVault);
			return this.SignInHelper(func, func2);
		}
		protected bool IsNoVaultLogin()
		{
			return string.IsNullOrEmpty(this.VaultName);
		}
	}
	internal class PasswordSecurityHelper : IDisposable
	{
		private readonly byte[] m_plain;
		internal string Get()
		{
			// Decodes with UnicodeEncoding to match the UTF-16 bytes copied in; after Dispose it
			// returns the same number of null characters.
			return this.encoder.GetString(this.m_plain);
		}
		private readonly UnicodeEncoding encoder = new UnicodeEncoding();
		internal PasswordSecurityHelper(SecureString password)
		{
			int length = password.Length;
			// UTF-16 uses two bytes per character, so an 8-character password gives a 16-byte
			// buffer.
			int num = length * 2;
			this.m_plain = new byte[num];
			IntPtr intPtr = Marshal.SecureStringToGlobalAllocUnicode(password);
			try
			{
				Marshal.Copy(intPtr, this.m_plain, 0, num);
			}
			finally
			{
				// The unmanaged copy is zeroed and freed even if Marshal.Copy throws.
				Marshal.ZeroFreeGlobalAllocUnicode(intPtr);
			}
		}
		public void Dispose()
		{
			// Only this buffer is cleared; strings already returned by Get keep the password text.
			Array.Clear(this.m_plain, 0, this.m_plain.Length);
		}
	}
	public static class AutodeskAccount
	{
		public static IAutodeskAccount Login(IntPtr hwnd)
		{
			SsoAccount ssoAccount = new SsoAccount();
			// Returns null when the sign-on login reports failure, otherwise the signed-in
			// account.
			bool flag = !ssoAccount.Login();
			IAutodeskAccount autodeskAccount;
			if (flag)
			{
				autodeskAccount = null;
			}
			else
			{
				autodeskAccount = ssoAccount;
			}
			return autodeskAccount;
		}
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
	}
	internal class SsoAccount : IAutodeskAccount
	{
		private IDServicesManaged m_sso;

		private IDServicesManaged GetSsoService()
		{
			if (m_sso == null)
			{
				m_sso = IDServicesManaged.GetInstance();
			}
			return m_sso;
		}

		internal SsoAccount()
		{
			IntPtr hwnd = IntPtr.Zero;
			try
			{
				var currentProcess = Process.GetCurrentProcess();
                // Refresh makes MainWindowHandle read the process's current state instead of
                // cached data.
                currentProcess.Refresh();
                hwnd = currentProcess.MainWindowHandle;
			}
			catch (Exception)
			{
				// unable to get process main window so default to desktop
			}
			// If the process lookup throws, hwnd stays IntPtr.Zero and initialization still runs.
			GetSsoService().Initialize((int)EndpointConfiguration.GetEndpointType(), hwnd);
		}

		/// <summary>
		/// Each of these properties queries the service anew on every read, so the values are not
		/// cached here.
		/// </summary>
		public string AccountId => GetSsoService().GetUserInfo().Id;

		public string AccountEmail => GetSsoService().GetUserInfo().Email;

		public string AccountDisplayName => GetSsoService().GetUserInfo().Name;

		public bool IsLoggedIn => GetSsoService().IsLoggedIn();

		public bool IsLoginValid => GetSsoService().IsLoginValid();

		public string GetAccessToken()
		{
			return GetSsoService().GetOAuth2AccessToken();
		}

		internal bool Login()
		{
			// An existing valid login returns true without starting LogIn.
			if (GetSsoService().IsLoggedIn() && GetSsoService().IsLoginValid())
			{
				return true;
			}
			return GetSsoService().LogIn();
		}

		internal bool LogOut()
		{
			return GetSsoService().LogOut();
		}
	}
}
