using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Forms.Settings;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;
using Autodesk.DataManagement.Client.Framework.Vault.Results;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.ViewModels
{
    /// <summary>
    /// What the login dialog shows and does: the sign-in type, user, password, server and vault,
    /// first taken from the login history; the sign-in through the connection manager; and the
    /// errors it gives, per field (IDataErrorInfo, read by the dialog's error provider).
    /// </summary>
    internal class LoginViewModel : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>A sign-in type the dialog offers, shown by its display name.</summary>
        public class AuthenticationType
        {
            public enum EAuthenticationType
            {
                Standard,
                WinAuth,
                Anonymous,
                AutodeskId
            }

            private readonly string m_displayName;

            public AuthenticationType(EAuthenticationType authType, string displayName)
            {
                AuthType = authType;
                m_displayName = displayName;
            }

            public EAuthenticationType AuthType { get; private set; }

            public override string ToString()
            {
                return m_displayName;
            }
        }

        /// <summary>A step of the sign-in; once it has succeeded it can no longer be cancelled.</summary>
        public class ConnectionStateChangedEventArgs : EventArgs
        {
            public ConnectionStateChangedEventArgs(LoginStates state, string stateDescription)
            {
                State = state;
                StateDescription = stateDescription;
            }

            public LoginStates State { get; private set; }

            public string StateDescription { get; private set; }

            public bool DoNotCancel { get { return State == LoginStates.Sucessful; } }
        }

        private readonly LoginSettings m_settings;
        private readonly CommonLoginHistory m_history;
        private readonly Dictionary<string, string> m_propertyErrors = new Dictionary<string, string>();
        private string m_userName;
        private string m_password;
        private string m_serverName;
        private string m_databaseName;
        private bool m_autoLogin;
        private AuthenticationType.EAuthenticationType m_selectedAuthenticationType;
        private volatile bool m_cancelled;
        private SynchronizationContext m_callerContext;

        public LoginViewModel(LoginSettings settings)
        {
            m_settings = settings;
            m_history = CommonLoginHistory.Load();
            AuthenticationTypes = new[]
            {
                new AuthenticationType(AuthenticationType.EAuthenticationType.Standard, Resource.AuthenticationTypeStandard),
                new AuthenticationType(AuthenticationType.EAuthenticationType.WinAuth, Resource.AuthenticationTypeWinAuth),
                new AuthenticationType(AuthenticationType.EAuthenticationType.Anonymous, Resource.AuthenticationTypeAnonymous),
            };
            m_userName = m_history.LastUserName;
            m_serverName = m_history.LastServer;
            m_databaseName = m_history.LastVault;
            m_autoLogin = m_history.AutoLogin;
            Expanded = m_history.Expanded;
            // A type the history names but the dialog does not offer gives the standard sign-in.
            AuthenticationType.EAuthenticationType authType;
            m_selectedAuthenticationType =
                Enum.TryParse(m_history.LastAuthenticationType, out authType) && AuthenticationTypes.Any(t => t.AuthType == authType)
                    ? authType : AuthenticationType.EAuthenticationType.Standard;
            ErrorsWithHelpIDs = new Dictionary<string, string>();
        }

        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        public event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged = delegate { };

        public AuthenticationType[] AuthenticationTypes { get; private set; }

        public LoginSettings.AutoLoginModeValues AutoLoginMode { get; set; }

        public WindowSettings WindowSettings { get { return m_settings == null ? null : m_settings.OptionsWindow; } }

        public string DialogCaption { get { return null; } }

        public string HelpContext { get { return null; } }

        public IWin32Window Owner { get; set; }

        public bool Expanded { get; set; }

        public IEnumerable<CommonLoginHistory.Server> Servers { get { return m_history.Servers; } }

        public AuthenticationType.EAuthenticationType SelectedAuthenticationType
        {
            get { return m_selectedAuthenticationType; }
            set
            {
                m_selectedAuthenticationType = value;
                OnPropertyChanged("SelectedAuthenticationType");
                OnPropertyChanged("CanEnterCredentials");
                OnPropertyChanged("AreCredentialsReadOnly");
                OnPropertyChanged("CanBrowseForDatabases");
            }
        }

        public string UserName
        {
            get { return m_userName; }
            set { m_userName = value; OnPropertyChanged("UserName"); }
        }

        public string Password
        {
            get { return m_password; }
            set { m_password = value; OnPropertyChanged("Password"); }
        }

        public string ServerName
        {
            get { return m_serverName; }
            set
            {
                if (m_serverName == value)
                    return;
                m_serverName = value;
                OnPropertyChanged("ServerName");
                OnPropertyChanged("CanBrowseForDatabases");
            }
        }

        public string DatabaseName
        {
            get { return m_databaseName; }
            set { m_databaseName = value; OnPropertyChanged("DatabaseName"); }
        }

        public bool AutoLogin
        {
            get { return m_autoLogin; }
            set { m_autoLogin = value; OnPropertyChanged("AutoLogin"); }
        }

        public bool ShowAutoLogin { get { return AutoLoginMode != LoginSettings.AutoLoginModeValues.None; } }

        /// <summary>An anonymous sign-in names no user and no vault.</summary>
        public bool CanEnterCredentials { get { return SelectedAuthenticationType != AuthenticationType.EAuthenticationType.Anonymous; } }

        /// <summary>Windows authentication signs in as the Windows user; no name or password is typed.</summary>
        public bool AreCredentialsReadOnly { get { return SelectedAuthenticationType == AuthenticationType.EAuthenticationType.WinAuth; } }

        public bool CanBrowseForDatabases { get { return CanEnterCredentials && !string.IsNullOrEmpty(ServerName); } }

        /// <summary>The last sign-in's connection; null until one succeeds.</summary>
        public Connection Connection { get; private set; }

        /// <summary>The last successful sign-in; null when none succeeded.</summary>
        public LogInResult LogInResult { get; private set; }

        public Exception LoginException { get; private set; }

        /// <summary>Error message to help id, for the errors that have a help topic.</summary>
        public Dictionary<string, string> ErrorsWithHelpIDs { get; set; }

        #region errors

        public bool HasErrors { get { return m_propertyErrors.Count > 0; } }

        public string Error { get { return string.Empty; } }

        public string this[string columnName]
        {
            get
            {
                string error;
                return m_propertyErrors.TryGetValue(columnName, out error) ? error : string.Empty;
            }
        }

        public void SetPropertyError(string propertyName, string message)
        {
            if (string.IsNullOrEmpty(message))
                m_propertyErrors.Remove(propertyName);
            else
                m_propertyErrors[propertyName] = message;
            // The binding source passes the change on, and the error provider reads the errors again.
            OnPropertyChanged(propertyName);
        }

        public void ClearAllPropertyErrors()
        {
            string[] names = m_propertyErrors.Keys.ToArray();
            m_propertyErrors.Clear();
            foreach (string name in names)
                OnPropertyChanged(name);
        }

        #endregion

        /// <summary>Stops a running sign-in at its next step.</summary>
        public void Cancel()
        {
            m_cancelled = true;
        }

        /// <summary>
        /// Signs in with what the fields hold, away from the calling thread. Success makes the
        /// connection and the result and is kept in the history; a failure puts each message on
        /// the field it is about and keeps the exception.
        /// </summary>
        public async Task Authenticate(CancellationToken ct, IntPtr parentWindow)
        {
            m_cancelled = false;
            m_callerContext = SynchronizationContext.Current;
            LoginException = null;
            ClearAllPropertyErrors();
            AuthenticationType.EAuthenticationType authType = SelectedAuthenticationType;
            string server = (ServerName ?? string.Empty).Trim();
            string vault = authType == AuthenticationType.EAuthenticationType.Anonymous ? null : DatabaseName;
            string user = authType == AuthenticationType.EAuthenticationType.WinAuth ? Environment.UserName : UserName;
            string password = Password;

            LogInResult result = await Task.Run(() => Vault.Library.ConnectionManager.LogIn(
                server, vault, user, password, getAuthenticationFlags(authType),
                (serverName, state) => reportState(state) && !ct.IsCancellationRequested), ct);
            if (m_cancelled || ct.IsCancellationRequested)
                return;

            if (result.Success)
            {
                Connection = result.Connection;
                LogInResult = result;
                m_history.Add(server, vault, user, authType.ToString());
                m_history.AutoLogin = AutoLogin;
                m_history.Expanded = Expanded;
                m_history.Save();
                return;
            }
            LoginException = result.Exception;
            ErrorsWithHelpIDs = result.ErrorMessagesWithHelpIDs;
            foreach (KeyValuePair<LogInResult.LogInErrors, string> error in result.ErrorMessages)
                SetPropertyError(getErrorProperty(error.Key, authType), error.Value);
        }

        private bool reportState(LoginStates state)
        {
            if (m_cancelled)
                return false;
            string description;
            switch (state)
            {
                case LoginStates.Validating: description = Vault.Resource.LoginStateValidating; break;
                case LoginStates.TestServerCompatibility: description = Vault.Resource.LoginStateCompatibility; break;
                case LoginStates.Authenticating: description = Vault.Resource.LoginStateAuthenticating; break;
                default: description = Vault.Resource.LoginStateSucessful; break;
            }
            var args = new ConnectionStateChangedEventArgs(state, description);
            // The steps are reported on the thread that started the sign-in, the dialog's.
            if (m_callerContext != null)
                m_callerContext.Post(_ => ConnectionStateChanged(this, args), null);
            else
                ConnectionStateChanged(this, args);
            return !m_cancelled;
        }

        private static AuthenticationFlags getAuthenticationFlags(AuthenticationType.EAuthenticationType authType)
        {
            switch (authType)
            {
                case AuthenticationType.EAuthenticationType.WinAuth: return AuthenticationFlags.WindowsAuthentication;
                case AuthenticationType.EAuthenticationType.Anonymous: return AuthenticationFlags.Anonymous;
                case AuthenticationType.EAuthenticationType.AutodeskId: return AuthenticationFlags.AutodeskAuthentication;
                default: return AuthenticationFlags.Standard;
            }
        }

        /// <summary>
        /// The field an error is shown on: the server's and the vault's own errors on theirs; any
        /// other on the user name, where the user types it, else on the server.
        /// </summary>
        private static string getErrorProperty(LogInResult.LogInErrors error, AuthenticationType.EAuthenticationType authType)
        {
            switch (error)
            {
                case LogInResult.LogInErrors.InvalidServer: return "ServerName";
                case LogInResult.LogInErrors.InvalidVaultName: return "DatabaseName";
                default:
                    return authType == AuthenticationType.EAuthenticationType.Standard ? "UserName" : "ServerName";
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
