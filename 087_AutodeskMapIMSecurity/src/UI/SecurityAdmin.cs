using System;
using System.Diagnostics;

using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Security.Events;
using Autodesk.Map.IM.Security.Properties;
using Autodesk.Map.IM.Security.UI.Win32;
using Autodesk.Map.IM.Security.UI.WPF;
using Autodesk.Map.IM.Settings;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Security.UI
{
    /// <summary>
    /// Provides a user interface that lets the user manage user security and database schemata.
    /// </summary>
    /// <remarks>The <b>SecurityAdmin</b> class provides a user interface with which to manage user security and database schemata.</remarks>
    public class SecurityAdmin
    {
        private Security _Security;
        /// <summary>
        /// This is null after the parameterless constructor. The service name is then editable and
        /// is remembered on disk.
        /// </summary>
        private Application application;

        /// <summary>
        /// Occurs when the SecurityAdministrator creates a read-only guest user.
        /// </summary>
        /// <remarks>
        /// You may use this event to do the following:
        /// <list type="bullet">
        /// <item>You may suppress the automatically created defaut guest user by cancel this event.</item>
        /// <item>You may want to do additional settings; for example, you might want to assign menu items, panels, toolbars, or config sets to the guest users.</item>
        /// </list>
        /// <para>
        /// If you cancel this event, no other initialization to this guest user will be performed.
        /// </para>
        /// </remarks>
        public event GuestUserEventHandler GuestUserCreated;

        /// <summary>
        /// Occurs when the SecurityAdministrator deletes a read-only guest user.                
        /// </summary>
        public event GuestUserEventHandler GuestUserDeleted;

        /// <summary>
        /// Initializes an instance of the <see cref="SecurityAdmin"/> class.
        /// </summary>
        public SecurityAdmin()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SecurityAdmin"/> class using an <see cref="Application"/> object.
        /// </summary>
        /// <param name="application">The application whose connection will be used by the SecurityAdministrator.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>The <i>application</i> argument is not specified.</para>
        /// </exception>
        public SecurityAdmin([NotNull]Application application)
        {
            if (application == null)
            {
                throw new ArgumentNullException("application");
            }

            this.application = application;
        }

        /// <summary>
        /// Opens the Security Administrator
        /// </summary>
        public void ShowDialog()
        {
            string userName = "";
            string password = "";
            string service = "";

            Connection conn;

            Disk diskSettings = new Disk();

            bool sys;

            // The login dialog comes back after any failure while connecting or setting up. The
            // loop ends on cancel or once the admin dialog closes.
            while (true)
            {
                LoginDialog loginDialog = new LoginDialog();

                loginDialog.Username = diskSettings.ReadString("SecurityAdministrator", "LoginUsername", Dependency.CurrentUser, "SYSTEM");

                if (application != null)
                {
                    // This sits outside the try: a non-Oracle application identifier makes the
                    // cast throw out of ShowDialog.
                    ConnectionIdentifier.Oracle tempId = (ConnectionIdentifier.Oracle)application.Connection.Identifier.Clone();

                    loginDialog.Service = tempId.ServiceName;
                    loginDialog.DisableServiceNameField();
                }
                else
                {
                    loginDialog.Service = diskSettings.ReadString("SecurityAdministrator", "LoginService", Dependency.CurrentUser, "ORCL");
                }

                // Cancel or closing the window gives false, which ends the method without
                // connecting.
                if (!loginDialog.ShowDialog().Value)
                {
                    break;
                }
                else
                {
                    userName = loginDialog.Username;
                    password = loginDialog.Password;
                    service = loginDialog.Service;
                    // Name and service are saved before connecting, so even a failed attempt
                    // prefills the next dialog. The password is never written.
                    diskSettings.Write("SecurityAdministrator", "LoginUsername", Dependency.CurrentUser, loginDialog.Username);
                    diskSettings.Write("SecurityAdministrator", "LoginService", Dependency.CurrentUser, loginDialog.Service);

                    // Only SYS, in any case, connects as SYSDBA; "sys" gives true and "SYSTEM"
                    // gives false.
                    sys = userName.ToUpper() == "SYS";

                    ConnectionIdentifier.Oracle identifier = ConnectionIdentifier.Create<ConnectionIdentifier.Oracle>();
                    identifier.UserName = userName;
                    identifier.Password = password;
                    identifier.ServiceName = service;
                    identifier.AsSysDba = sys;

                    conn = new Connection(identifier);

                    try
                    {
                        conn.Open();

                        new ConnectionTools(conn);

                        // The constructor throws for non-Oracle or non-DBA logins. The catch shows
                        // the message and the login is offered again.
                        _Security = new Security(conn, System.IO.Path.Combine(InstallationInfo.DataDirectory, "SecurityAdministrator.log"));
                        // Forwarding lets subscribers of this class receive guest user events with
                        // this instance as sender.
                        this._Security.GuestUserCreated += new GuestUserEventHandler(OnGuestUserCreated);
                        this._Security.GuestUserDeleted += new GuestUserEventHandler(OnGuestUserDeleted);

                        SecurityAdminDialog dialog = new SecurityAdminDialog(_Security);
                        dialog.ShowDialog();

                        break;
                    }
                    catch (System.Exception ex)
                    {
                        string tempError = ex.Message;
                        TaskDialog.Show(tempError, ProductInfo.CurrentProductName, TaskDialogButtons.OK, TaskDialogIcons.Error);
                    }
                    finally
                    {
                        conn.Dispose();
                    }
                }
            }
        }

        private void OnGuestUserCreated(object sender, GuestUserEventArgs e)
        {
            this.RaiseGuestUserCreatedEvent(e.GuestUsername, e.Password);
        }

        private void OnGuestUserDeleted(object sender, GuestUserEventArgs e)
        {
            this.RaiseGuestUserDeletedEvent(e.GuestUsername, e.Password);
        }

        /// <summary>
        /// All collected entries (statement, message pairs) are joined into one detail text. They
        /// are then cleared, so the next operation reports only its own errors. Nothing is shown
        /// when the list is empty.
        /// </summary>
        internal static void ShowErrors(Security sec)
        {
            if (sec.Errors.Count > 0)
            {
                TaskDialog.Show(Resources.ErrorOccurredDuringOperation, ProductInfo.CurrentProductName,
                    TaskDialogButtons.OK, TaskDialogIcons.Error, string.Join(Environment.NewLine, sec.Errors.ToArray()), false);

                sec.Errors.Clear();
            }
        }

        internal static void ShowDocument(string filename)
        {
            System.Diagnostics.ProcessStartInfo procInfo = new System.Diagnostics.ProcessStartInfo("notepad.exe", filename);
            procInfo.UseShellExecute = true;
            Process.Start(procInfo);
        }

        /// <summary>
        /// Raises the GuestUserCreatedEvent.
        /// </summary>
        /// <param name="guestUsername">The name of the newly created guest user.</param>
        /// <param name="password">The password of the newly created guest user.</param>
        internal void RaiseGuestUserCreatedEvent(string guestUsername, string password)
        {
            // The args carry the current _Security, not the Security instance that raised the
            // original event.
            if (GuestUserCreated != null)
                GuestUserCreated(this, new GuestUserEventArgs(_Security, guestUsername, password));
        }

        /// <summary>
        /// Raises the GuestUserDeletedEvent.
        /// </summary>
        /// <param name="guestUsername">The name of the deleted guest user.</param>
        /// <param name="password">The password of the deleted guest user.</param>
        internal void RaiseGuestUserDeletedEvent(string guestUsername, string password)
        {
            if (GuestUserDeleted != null)
                GuestUserDeleted(this, new GuestUserEventArgs(_Security, guestUsername, password));
        }
    }
}
