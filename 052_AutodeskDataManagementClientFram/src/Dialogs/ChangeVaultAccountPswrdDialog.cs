/*
 * Holds the state behind the change-password dialog: the server and user name fixed at
 * construction, the three password strings bound to the text boxes, and four status images bound
 * to the policy checklist. Every settable property goes through SetField, which stores the value
 * and raises PropertyChanged only when it differs. The dialog reacts to a NewPassword change by
 * asking GetComplyFlagsForNewPassword for per-rule flags, writing the matching image properties
 * back, and enabling OK from DoesNewPasswordComplyPolicy. ChangeVaultAccountPassword sends server,
 * user, current and new password to the connection manager; ConfirmPassword is not sent.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using ConnectivityUtilities = Connectivity.Shared.Utilities;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs
{
    public partial class ChangeVaultAccountPswrdDialog
    {
        public class ViewModel : INotifyPropertyChanged
        {
            private readonly string m_serverName;
            private readonly string m_userName;

            private string m_currentPassword;
            private string m_newPassword;
            private string m_confirmPassword;

            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// All four images start as the warning icon, which also matches the initial image of
            /// the bound picture boxes before any new password is typed.
            /// </summary>
            private Image m_minCharsBmp = ChangeVaultAccountPswrdDialog.ICON_WARNING;
            private Image m_uppLowerCaseBmp = ChangeVaultAccountPswrdDialog.ICON_WARNING;
            private Image m_numberBmp = ChangeVaultAccountPswrdDialog.ICON_WARNING;
            private Image m_specialCharsBmp = ChangeVaultAccountPswrdDialog.ICON_WARNING;

            private readonly ConnectivityUtilities.PasswordPolicySetting m_pwdPolicySettings;
            private readonly ConnectivityUtilities.PasswordComplianceChecker m_pwdCompChecker;

            public ViewModel(string serverName, string userName, ConnectivityUtilities.PasswordPolicySetting pwdPolicySettings)
            {
                m_serverName = serverName;
                m_userName = userName;
                m_pwdPolicySettings = pwdPolicySettings;

                // One checker is built from the policy passed in and reused for every compliance
                // query on NewPassword.
                m_pwdCompChecker = new ConnectivityUtilities.PasswordComplianceChecker(m_pwdPolicySettings);
            }

            public string Server { get { return m_serverName; } }

            public string UserName { get { return m_userName; } }

            public string CurrentPassword
            {
                get { return m_currentPassword; }
                set { SetField(ref m_currentPassword, value); }
            }

            public string NewPassword
            {
                get { return m_newPassword; }
                set { SetField(ref m_newPassword, value); }
            }

            public string ConfirmPassword
            {
                get { return m_confirmPassword; }
                set { SetField(ref m_confirmPassword, value); }
            }

            public Image MinCharsBmp
            {
                get { return m_minCharsBmp; }
                set { SetField(ref m_minCharsBmp, value); }
            }

            public Image UppLowerCaseBmp
            {
                get { return m_uppLowerCaseBmp; }
                set { SetField(ref m_uppLowerCaseBmp, value); }
            }

            public Image NumberBmp
            {
                get { return m_numberBmp; }
                set { SetField(ref m_numberBmp, value); }
            }

            public Image SpecialCharsBmp
            {
                get { return m_specialCharsBmp; }
                set { SetField(ref m_specialCharsBmp, value); }
            }

            public ConnectivityUtilities.PasswordPolicySetting PasswordPolicySetting
            {
                get { return m_pwdPolicySettings; }
            }



            /// <summary>
            /// Exceptions from the connection manager are not caught here; the dialog's OK handler
            /// catches them, treats error code 301 as a wrong current password, and keeps the
            /// dialog open.
            /// </summary>
            public void ChangeVaultAccountPassword()
            {
                Autodesk.DataManagement.Client.Framework.Vault.Library.ConnectionManager.ChangeVaultAccountPassword(this.Server,
                                                                this.UserName,
                                                                this.CurrentPassword,
                                                                this.NewPassword);
            }

            /// <summary>
            /// The dialog maps NoMinChars, NoDigit and NoSpecialChar each to one icon, and
            /// NoUpperCase or NoLowerCase together to the mixed-case icon.
            /// </summary>
            internal ConnectivityUtilities.PasswordComplianceChecker.PasswordComplyFlags GetComplyFlagsForNewPassword()
            {
                return m_pwdCompChecker.GetPasswordComplyFlags(NewPassword);
            }

            internal bool DoesNewPasswordComplyPolicy()
            {
                return m_pwdCompChecker.DoesPasswordComplyPolicy(NewPassword);
            }

            /// <summary>
            /// CallerMemberName supplies the calling property's name, such as "NewPassword", which
            /// the dialog's handler compares to literal strings, so renaming a property silently
            /// breaks that match.
            /// </summary>
            protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }

            /// <summary>
            /// Example: setting NewPassword to the string it already holds returns false and raises
            /// nothing; a different string is stored and raises PropertyChanged for "NewPassword".
            /// The default comparer compares strings by value and images by reference.
            /// </summary>
            protected bool SetField<T>(ref T field, T value, [CallerMemberName]string propertyName = null)
            {
                if (EqualityComparer<T>.Default.Equals(field, value)) 
                    return false;

                field = value;
                OnPropertyChanged(propertyName);
                return true;
            }
        }

    }
}
