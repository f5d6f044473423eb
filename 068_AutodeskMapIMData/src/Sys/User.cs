using System;
using System.Diagnostics;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Tools.DataValidation.Reflection;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Sys
{
    /// <summary>
    /// Instances of this class are User objects that are saved in <see cref="SysConnection"/>.
    /// </summary>
    [DebuggerDisplay("User: {Name}, IsAdmin = {IsAdmin,nq}")]
    [Field(ATTR_ID, typeof(Guid),  HasIndex=true, IndexIsUnique=true, IsReadOnly=true)]
    [Field(ATTR_ISADMIN, typeof(bool))]
    [Field(ATTR_PASSWORD, typeof(string))]
    [Field(ATTR_USERNAME, typeof(string), 
      HasIndex = true, 
      IndexIsUnique = true, 
      IndexNormalizer = typeof(InvariantCultureUppercaseNormalizer))]
  public class User : MetaDataEntry, IComparable<User>, IComparable, IEquatable<User>
    {
        #region Fields (6)

        /// <summary>
        /// GUID.
        /// </summary>
        public const string ATTR_ID = "ID";
        /// <summary>
        /// Indicator if the user is an administrator.
        /// </summary>
        public const string ATTR_ISADMIN = "ISADMIN";
        /// <summary>
        /// The users password (in encrypted form).
        /// </summary>
        public const string ATTR_PASSWORD = "PASSWORD";
        /// <summary>
        /// Unique name for the user.
        /// </summary>
        public const string ATTR_USERNAME = "USERNAME";
        
        private readonly SysConnection connection;

        private UserUserGroups userUserGroups;

        #endregion Fields

        #region Constructors (4)

        /// <summary>
        /// Internal constructor, not for public use.
        /// </summary>
        /// <param name="connection"></param>
        internal User([NotNull] SysConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            this.connection = connection;
        }

        /// <summary>
        /// Creates a new user and connects it to a given connection.
        /// </summary>
        /// <param name="connection">The connection this user is add to.</param>
        /// <param name="name">Name of this user.</param>
        /// <param name="password">Password of this user (not encrypted).</param>
        /// <param name="isAdmin">Indicator whether the user is an administrator.</param>
        public User([NotNull] SysConnection connection, [NotNull] string name, [CanBeNull] string password, bool isAdmin)
            : this(connection, name, password, isAdmin, null)
        {
        }

        /// <summary>
        /// Creates a new user and connects it to a given connection.
        /// </summary>
        /// <param name="connection">The connection this user is add to.</param>
        /// <param name="name">Name of this user.</param>
        /// <param name="password">Password of this user (not encrypted).</param>
        /// <param name="isAdmin">Indicator whether the user is an administrator.</param>
        /// <param name="userGroup">Initial user group this user is an member of or null.</param>
        public User([NotNull] SysConnection connection, [NotNull] string name, [CanBeNull] string password, bool isAdmin, [CanBeNull] UserGroup userGroup)
            : this(connection, Guid.NewGuid(), name, password, isAdmin, userGroup)
        {
        }

        /// <summary>
        /// Creates a new user (anykind of) and connects it to a given connection.
        /// </summary>
        public User([NotNull] SysConnection connection
          , Guid id
          , [NotNull] string name
          , [CanBeNull] string password
          , bool isAdmin
          , [CanBeNull] UserGroup userGroup)
            : this(connection)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            SetReadOnlyValue(ATTR_ID, id);
            Name = name;
            Password = password;
            IsAdmin = isAdmin;

            if (userGroup != null)
                UserGroups.Add(userGroup);
        }

        #endregion Constructors

        #region Properties (6)

        /// <summary>
        /// Returns the connection instance this user is related to.
        /// </summary>
        [NotNull]
        public SysConnection Connection
        {
            get { return connection; }
        }

        /// <summary>
        /// Gets the unique ID of the user.
        /// </summary>
        public Guid ID
        {
            get { return GetValueType<Guid>(ATTR_ID, Guid.Empty); }
        }

        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        /// <exception cref="ArgumentNullException">An attempt is made
        /// to set name to be null.</exception>
        /// <remarks>The name of a <see cref="User"/> is unique over the whole
        /// SysConnection.</remarks>
        [NotNull]
        [AttributeValidationRule(Users.TABLE_NAME, ATTR_USERNAME)]
        public string Name
        {
            get
            {
                return GetObject<string>(
                    ATTR_USERNAME,
                    string.Empty);
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                this[ATTR_USERNAME] = value;
            }
        }
      
        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <remarks>Note that password is always saved in an encrypted form. When it is
        /// returned by the get, it is decrypted.
        /// <para>Note. If the <see cref="P:Password"/> is set to an empty string or null, 
        /// the password will be set to null (= no password).</para>
        /// </remarks>
        [CanBeNull]
        [EncryptedPasswordValidationAttribute]
        public string Password
        {
            get
            {
                string pwd = GetObject<string>(ATTR_PASSWORD);
                if (!string.IsNullOrEmpty(pwd))
                    return Cryptography.Decrypt(pwd);

                return null;
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                    value = Cryptography.Encrypt(value);
                this[ATTR_PASSWORD] = value;
            }
        }

        /// <summary>
        /// Returns whether the user is an administrator or not.
        /// </summary>
        [AttributeValidationRule(Users.TABLE_NAME, ATTR_ISADMIN)]
        public bool IsAdmin
        {
            get 
            {
                if (this.Connection.IsGuestUser) return false;

                return GetValueType(ATTR_ISADMIN, false);
            }
            private set { this[ATTR_ISADMIN] = value; }
        }

        /// <summary>
        /// Gets the list of this users user groups.
        /// </summary>
        /// <value>
        /// The user groups.
        /// </value>
        [NotNull]
        public UserUserGroups UserGroups
        {
          get
          {
            if (userUserGroups == null)
              userUserGroups = new UserUserGroups(this);

            return userUserGroups;
          }
        }

        #endregion Properties

        #region Methods (6)

        #region Public Methods

        /// <summary>
        /// Returns a string with the user name and if the user is an administrator.
        /// </summary>
        [NotNull]
        public override string ToString()
        {
            return Name + (IsAdmin ? " " + Resources.AdminUser : string.Empty);
        }

        #endregion Public Methods

        #region IComparable<User> Members

        /// <summary>
        /// Compares a given User with the instance (via CompareTo).
        /// </summary>
        /// <param name="other">The object to be compared.</param>
        /// <returns>The result of CompareTo.</returns>
        public int CompareTo([CanBeNull]User other)
        {
            if (other == null) 
            {
                return 1;
            }

            return string.Compare(this.Name, other.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        #endregion IComparable<User> Members

        #region IComparable Members

        /// <summary>
        /// Compares a given User with the instance (via CompareTo).
        /// </summary>
        /// <param name="obj">The object to be compared that must be of type <see cref="User"/>.</param>
        /// <returns>The result of CompareTo.</returns>
        int IComparable.CompareTo([CanBeNull] object obj)
        {
            return CompareTo(obj as User);
        }

        #endregion IComparable Members

        #region IEquatable<User> Members

        /// <summary>
        /// Compares for basic equality to a given User.
        /// </summary>
        /// <param name="other">The object to be compared.</param>
        /// <returns>True if equal.</returns>
        public bool Equals([CanBeNull]User other)
        {
            return this.CompareTo(other) == 0;
        }

        #endregion IEquatable<User> Members

        #region Overrides of MetaDataEntry

        /// <summary>
        /// Derived from <see cref="object.Equals(object)"/>.
        /// </summary>
        public override bool Equals([CanBeNull] object obj)
        {
            return Equals(obj as User);
        }

        /// <summary>
        /// Derived from <see cref="Object.GetHashCode()"/>.
        /// </summary>
        public override int GetHashCode()
        {
            return StringComparer.InvariantCultureIgnoreCase.GetHashCode(Name);
        }

        #endregion

        internal class EncryptedPasswordValidationAttribute
          : DelegateCreatorValidationRuleAttribute, IPropertyValidationRuleWithTargetAttribute
        {
          #region IPropertyValidationWithTargetAttribute Members

          public WeakReference TargetInstance { get; set; }

          #endregion IPropertyValidationWithTargetAttribute Members

          public EncryptedPasswordValidationAttribute()
          {
            CanValidationRulesBeCached = false;
          }

          protected override Action<object, CustomValidationEventArgs> CreateValidationDelegate(PropertyDescriptor propertyDescriptor, System.Resources.ResourceManager resourceManager)
          {
            object ti = this.TargetInstance.Target;
            if (ti == null)
              throw new ValidationException(string.Format(Resources.ValidationExceptionMissingInstance));

            var c = ti as IExposeConnection;
            if (c == null)
              throw new ValidationException(string.Format(Resources.ValidationExceptionInterfaceNotImplemented, typeof(IExposeConnection).FullName));

            var connection = c.Connection;
            if (connection == null)
              throw new ValidationException(Resources.ValidationExceptionNullConnection);

            try
            {
              var attrModel = AttributeCache.GetAttribute(connection, Users.TABLE_NAME, ATTR_PASSWORD);

              return (sender, e) =>
              {
                var result = attrModel.IsValid(Cryptography.Encrypt((string)e.TargetValue ?? string.Empty));
                e.IsValid = result == AttributeValidationResult.Succeed;
                e.ErrorMessage = attrModel.GetValidationErrorMessage(result, true, true);
              };
            }
            catch (AttributeNotFoundException ex)
            {
              throw new ValidationException(ex.Message, ex);
            }
          }
        }
    }

    #endregion Methods
}
