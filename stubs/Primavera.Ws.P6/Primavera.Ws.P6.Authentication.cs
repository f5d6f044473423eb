// Stands in for the scheduling server's authentication service proxy (see ServiceStandIn).
using System;
using System.ComponentModel;

namespace Primavera.Ws.P6.Authentication
{
    public partial class Login
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public int DatabaseInstanceId { get; set; }
        public bool DatabaseInstanceIdSpecified { get; set; }
        public bool VerboseFaults { get; set; }
        public bool VerboseFaultsSpecified { get; set; }
    }

    public partial class LoginResponse
    {
        public bool Return { get; set; }
    }

    public partial class LoginCompletedEventArgs : AsyncCompletedEventArgs
    {
        public LoginCompletedEventArgs(LoginResponse result, Exception error) : base(error, false, null) { Result = result; }
        /// <summary>
        /// Result gives null when Error is set, whereas a generated proxy's Result throws instead.
        /// </summary>
        public LoginResponse Result { get; private set; }
    }

    public partial class LogoutCompletedEventArgs : AsyncCompletedEventArgs
    {
        public LogoutCompletedEventArgs(Exception error) : base(error, false, null) { }
    }

    public delegate void LoginCompletedEventHandler(object sender, LoginCompletedEventArgs e);

    public delegate void LogoutCompletedEventHandler(object sender, LogoutCompletedEventArgs e);

    public partial class AuthenticationService : ServiceStandIn
    {
        public event LoginCompletedEventHandler LoginCompleted;

        public event LogoutCompletedEventHandler LogoutCompleted;

        public void LoginAsync(Login login)
        {
            // LoginCompleted fires synchronously, before this call returns, and the login is
            // ignored.
            LoginCompleted?.Invoke(this, new LoginCompletedEventArgs(null, Unreachable()));
        }

        /// <summary>No session was opened, so there is none to end.</summary>
        public bool Logout(Login login)
        {
            return false;
        }
    }
}
