/*
 * Shows a modal dialog that collects a new login user's name and password and checks them before
 * the caller reads the result. Both text boxes are data-bound to one UserAndPasswordValidator,
 * which is also the ErrorProvider's data source, so each keystroke updates the validator and any
 * rule failure shows its message next to the control. The rules come from attributes on the
 * validator's properties: layer rules taken from the User type, a required password, a check that
 * the name is not already in use, and an allowed-character check. The OK handler closes the dialog
 * only when the validator reports itself valid.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Forms;
using static Autodesk.Map.IM.Data.DataValidation.AttributeCache;
using static Autodesk.Map.IM.Tools.ReflectionUtilities;
using static Autodesk.Map.IM.Tools.DataValidation.DataValidationExtensions;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.GroupAdmin.My.Resources;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.DataValidation;
using System.Collections.Generic;
using Microsoft.VisualBasic;
using static Autodesk.Map.IM.GroupAdmin.My.Resources.Resources;

namespace Autodesk.Map.IM.GroupAdmin
{
    internal partial class CreateLoginUserForm
    {
        private Autodesk.Map.IM.Forms.Application mApplication;
        /// <summary>
        /// One instance serves as the binding source for both text boxes and as the ErrorProvider's
        /// DataSource, so they all see the same values and errors.
        /// </summary>
        private UserAndPasswordValidator mUserValidator;
        /// <summary>
        /// GetValueOrDefault in the constructor turns a missing metadata length into 0, which a
        /// WinForms TextBox MaxLength treats as no set limit.
        /// </summary>
        private int? mUserNameMaxLength;
        private int? mPasswordMaxLength;

        /// <summary>
        /// Stores the password and the connection that the name rules query through the Connection
        /// property. Each property setter calls NotifyAndValidate with the property's name, which
        /// runs that property's attribute rules and raises change notification for the bindings.
        /// </summary>
        internal class PasswordValidator : IM.Tools.DataValidation.ValidationBaseNotify, Autodesk.Map.IM.Data.IExposeConnection
        {
            private Autodesk.Map.IM.Data.Provider.Connection mConnection;
            private string mPassword;
            public PasswordValidator(Autodesk.Map.IM.Data.Provider.Connection connection)
            {
                {
                    if (connection is null)
                    {
                        // A null connection is rejected here, so the Connection property never
                        // returns null.
                        throw new ArgumentNullException("connection");
                    }

                    mConnection = connection;
                }
            }

            [UnderlyingLayerValidationRule(typeof(User), "Password")]
            [RequiredStringValidationRule()]
            public string Password
            {
                get
                {
                    return mPassword;
                }

                set
                {
                    mPassword = value;
                    NotifyAndValidate(GetPropertyName((PasswordValidator userVal) => userVal.Password));
                }
            }

            public Autodesk.Map.IM.Data.Provider.Connection Connection
            {
                get
                {
                    return mConnection;
                }
            }
        }

        /// <summary>
        /// Adds UserName to the password rules, so one object carries both fields the dialog binds
        /// to.
        /// </summary>
        internal class UserAndPasswordValidator : PasswordValidator
        {
            public UserAndPasswordValidator(Autodesk.Map.IM.Data.Provider.Connection connection) : base(connection)
            {
            }

            private string mUserName;
            [UnderlyingLayerValidationRule(typeof(User), "Name")]
            [UserContainsValidation()]
            [UserNameInvalidCharactersValidation()]
            public string UserName
            {
                get
                {
                    return mUserName;
                }

                set
                {
                    mUserName = value;
                    NotifyAndValidate(GetPropertyName((UserAndPasswordValidator userVal) => userVal.UserName));
                }
            }
        }

        /// <summary>
        /// Fails validation when the user name already exists on the connection. Caching is turned
        /// off because the delegate captures the specific validator held in TargetInstance.
        /// </summary>
        internal class UserContainsValidationAttribute : IM.Tools.DataValidation.DelegateCreatorValidationRuleAttribute, IM.Tools.DataValidation.IPropertyValidationRuleWithTargetAttribute
        {
            private Autodesk.Map.IM.Data.Sys.SysConnection connection;

            public UserContainsValidationAttribute()
            {
                base.CanValidationRulesBeCached = false;
            }

            public System.WeakReference TargetInstance { get; set; }

            protected override Action<object, IM.Tools.DataValidation.CustomValidationEventArgs> CreateValidationDelegate(IM.Tools.DataValidation.Reflection.PropertyDescriptor propertyDescriptor, System.Resources.ResourceManager resourceManager)
            {
                // The target is resolved once, when the delegate is built, and every later
                // validation run reads the name from that object.
                var valObj = TargetInstance.Target as UserAndPasswordValidator;
                return (sender, e) =>
                {
                    string userName = valObj.UserName;

                    // A null or empty name is reported valid by this rule.
                    if (string.IsNullOrEmpty(userName))
                    {
                        e.IsValid = true;
                        return;
                    }

                    // Stored in the field because ContainsUser and GetUser read it.
                    connection = (SysConnection)(valObj.Connection);
                    if (connection is null)
                    {
                        e.IsValid = true;
                        return;
                    }

                    if (ContainsUser(userName))
                    {
                        e.ErrorMessage = NewUserAlreadyExists;
                        e.IsValid = false;
                    }
                    else
                    {
                        e.IsValid = true;
                    }
                };
            }

            /// <summary>
            /// Normalises the name before searching, e.g. " jdoe " becomes "JDOE". It checks the
            /// connection's Users collection first and falls back to scanning every group's
            /// members.
            /// </summary>
            private bool ContainsUser(string userName)
            {
                userName = userName.Trim().ToUpper();

                if (connection.Users.Contains(userName))
                    return true;
                else if (GetUser(userName) != null)
                    return true;

                return false;
            }

            private User GetUser(string userName)
            {
                userName = userName.Trim().ToUpper();

                foreach (UserGroup group in connection.UserGroups)
                {
                    foreach (User user in group.Users)
                    {
                        // Both sides are uppercase before the binary compare, so "Alice" matches
                        // "ALICE".
                        if (Strings.StrComp(user.Name.ToUpper(), userName, CompareMethod.Binary) == 0)
                            return user;
                    }
                }

                return null;
            }
        }

        internal class UserNameInvalidCharactersValidationAttribute : IM.Tools.DataValidation.DelegateCreatorValidationRuleAttribute, IM.Tools.DataValidation.IPropertyValidationRuleWithTargetAttribute
        {
            private Autodesk.Map.IM.Data.Sys.SysConnection connection;

            public UserNameInvalidCharactersValidationAttribute()
            {
                base.CanValidationRulesBeCached = false;
            }

            public System.WeakReference TargetInstance { get; set; }

            protected override Action<object, IM.Tools.DataValidation.CustomValidationEventArgs> CreateValidationDelegate(IM.Tools.DataValidation.Reflection.PropertyDescriptor propertyDescriptor, System.Resources.ResourceManager resourceManager)
            {
                var valObj = TargetInstance.Target as UserAndPasswordValidator;
                return (sender, e) =>
                {
                    string userName = valObj.UserName;

                    if (string.IsNullOrEmpty(userName))
                    {
                        e.IsValid = true;
                        return;
                    }

                    foreach (char ch in userName)
                    {
                        // Only letters, digits, '_' and '.' pass; InStr returns 0 when the
                        // character is not in "_.". For "j-doe" the '-' fails and the loop stops
                        // at that first bad character.
                        if (!char.IsLetterOrDigit(ch) && Strings.InStr("_.", ch.ToString(), CompareMethod.Binary) == 0)
                        {
                            e.ErrorMessage = IllegalCharacterInUsername;
                            e.IsValid = false;
                            return;
                        }
                    }
                    e.IsValid = true;
                };
            }
        }

        public CreateLoginUserForm(Autodesk.Map.IM.Forms.Application application)
        {
            mApplication = application;
            // Must run first, since the lines below use the controls it creates.
            InitializeComponent();
            var errorProvider = ErrorProvider1;
            // A property cannot be passed by ref, so the provider goes through a local and is
            // assigned back in case the helper replaced it.
            ControlHiPPIHelper.LoadErrorIconDPIAware(ref errorProvider);
            ErrorProvider1 = errorProvider;
            TextBoxUsername.Focus();

            mUserValidator = new UserAndPasswordValidator(mApplication.Connection);

            // OnPropertyChanged pushes each edit into the validator straight away. The designer
            // sets the name box to uppercase casing, so the bound name is uppercase too.
            TextBoxUsername.DataBindings.Add("Text", mUserValidator, GetPropertyName((UserAndPasswordValidator user) => user.UserName), false, DataSourceUpdateMode.OnPropertyChanged);
            TextBoxPassword.DataBindings.Add("Text", mUserValidator, GetPropertyName((UserAndPasswordValidator user) => user.Password), false, DataSourceUpdateMode.OnPropertyChanged);

            ErrorProvider1.DataSource = mUserValidator;

            // The name limit comes from the User type's Name attribute metadata, and the password
            // limit comes from the PASSWORD column of TB_USER.
            mUserNameMaxLength = GetAttribute(mApplication.Connection, typeof(User), GetPropertyName((User user) => user.Name)).GetMaxLength().GetValueOrDefault();
            mPasswordMaxLength = new DBTable(mApplication.Connection, "TB_USER").Attributes["PASSWORD"].GetMaxLength().GetValueOrDefault();

            TextBoxUsername.MaxLength = (int)mUserNameMaxLength;
            TextBoxPassword.MaxLength = (int)mPasswordMaxLength;
        }

        private void TextBoxUsername_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The designer gives ButtonOK DialogResult.OK, which would close the form. When the input
        /// is invalid, this handler sets DialogResult.None to keep the dialog open, and
        /// NotifyInvalidProperties raises the pending errors so they show.
        /// </summary>
        private void ButtonOK_Click(object sender, EventArgs e)
        {
            if (mUserValidator.IsValid)
            {
                DialogResult = DialogResult.OK;
            }
            else
            {
                mUserValidator.NotifyInvalidProperties();
                DialogResult = DialogResult.None;
            }
        }
    }
}
