using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// Represents a variable definition retrieved from the db.
    /// </summary>
    [DebuggerDisplay("ID: {ID}, Key: {Key}, Value: {Value}, UserType: {UserType}")]
    [Field(ATTR_ID, typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(ATTR_COMMENTARY, typeof(string))]
    [Field(ATTR_KEY, typeof(string), HasIndex = true, IndexIsUnique = false)]
    [Field(ATTR_USER_ID, typeof(string))]
    [Field(ATTR_VALUE, typeof(string))]
    public class Variable : MetaDataEntry
    {
        private readonly TBConnection _tbConn;
        internal const string ATTR_ID = "ID";
        internal const string ATTR_COMMENTARY = "COMMENTARY";
        internal const string ATTR_KEY = "KEY";
        internal const string ATTR_USER_ID = "USER_ID";
        internal const string ATTR_VALUE = "VALUE";

        /// <summary>
        /// Initializes a new instance of the <see cref="Variable"/> class.
        /// This variable is not yet in the database. This constructor is here to ensure
        /// that a newly created variable always receives an key and a value.
        /// </summary>
        /// <param name="connection">The <see cref="TBConnection"/> of the dictionary</param>
        /// <param name="key">The new key (name) of the new record.</param>
        /// <param name="value">The value.</param>
        /// <param name="userID">The ID of the user. Can be null for global variables.</param>
        /// <param name="commentary">The commentary.</param>
        /// <exception cref="VariableFormatException">
        /// The key contains invalid characters.
        /// </exception>
        public Variable([NotNull] TBConnection connection, [NotNull] string key, [NotNull] string value, [CanBeNull] string userID, [CanBeNull] string commentary)
            : this(connection)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            // Assigns first, then checks, so a null value is written to the entry before the
            // exception.
            if ((Value = value) == null)
            {
                throw new ArgumentNullException("value");
            }
            // Square brackets delimit variable references in text, so a key containing one could
            // never be substituted.
            if (key.IndexOf("]", StringComparison.Ordinal) > -1 || key.IndexOf("[", StringComparison.Ordinal) > -1)
            {
                throw new ArgumentException(Resources.ExceptionTextTBVariableKeyInvalid);
            }
            // Key is assigned last; its setter validates the characters and throws
            // VariableFormatException.
            UserIDAsString = userID;
            Commentary = commentary;
            Key = key;
        }

        /// <summary>
        /// Initializes a new instance of the Variable class without commentary, with key, value and userID.
        /// </summary>
        public Variable([NotNull] TBConnection connection, [NotNull] string key, [NotNull] string value, [CanBeNull] string userID)
            : this(connection, key, value, userID, null) { }

        /// <summary>
        /// Initializes a new instance of the Variable class with key and value.
        /// </summary>
        public Variable([NotNull] TBConnection connection, [NotNull] string key, [NotNull] string value)
            : this(connection, key, value, null, null) { }

        internal Variable([NotNull] TBConnection connection)
        {
            // Assigned and checked in one step; every public constructor reaches this check first.
            if ((_tbConn = connection) == null)
            {
                throw new ArgumentNullException("connection");
            }
        }


        /// <summary>
        /// Gets the unique identifier of the variable.
        /// </summary>
        public long ID
        {
            get { return GetValueType<long>(ATTR_ID, -1); }
        }

        /// <summary>
        /// The key (name) of the variable. Allowed characters are a-zA-Z0-9_ and blank. Key must not be null.
        /// </summary>
        /// <remarks>
        /// The name must not be null and can only contain letters (a-z, A-Z),
        /// numbers, the underscore (_) and blanks.
        /// </remarks>
        /// <exception cref="VariableFormatException">
        /// The new value contains invalid characters.
        /// </exception>
        [NotNull]
        [AttributeValidationRule("TB_VARIABLE", "KEY")]
        public string Key
        {
            get { return GetObject<string>(ATTR_KEY); }
            set
            {
                // Null and empty keys pass this check, since no characters are inspected.
                var invalids = FindInvalidVariableCharacters(value);
                if (invalids != null && invalids.Count > 0)
                {
                    var bInvalid = new StringBuilder();
                    foreach (char c in invalids)
                    {
                        bInvalid.Append(c);
                        bInvalid.Append(", ");
                    }
                    // Removes the trailing ", " after the last character, e.g. "$, #, " becomes
                    // "$, #".
                    bInvalid.Length -= 2;

                    // The second placeholder shows the allowed character class from
                    // Variables.VariableNamePattern.
                    string message =
                        TranslateString(
                            "You are using not allowed chars ({0}) for the variablename. Please use {1}.",
                            bInvalid.ToString(),
                            Variables.VariableNamePattern);
                    throw new VariableFormatException(message);
                }
                this[ATTR_KEY] = value;
            }
        }

        /// <summary>
        /// Gets or Sets the value of this <see cref="Variable"/>
        /// </summary>
        [NotNull]
        [AttributeValidationRule("TB_VARIABLE", "VALUE")]
        public string Value
        {
            get { return GetObject<string>(ATTR_VALUE); }
            set { this[ATTR_VALUE] = value; }
        }

        /// <summary>
        /// This property gets or sets The ID of the user.
        /// </summary>
        [CanBeNull]
        [AttributeValidationRule("TB_VARIABLE", "USER_ID")]
        public string UserIDAsString
        {
            get { return GetObject<string>(ATTR_USER_ID); }
            set { this[ATTR_USER_ID] = value; }
        }

        /// <summary>
        /// Gets or sets the variable commentary.
        /// </summary>
        [CanBeNull]
        [AttributeValidationRule("TB_VARIABLE", "COMMENTARY")]
        public string Commentary
        {
            get { return GetObject<string>(ATTR_COMMENTARY); }
            set { this[ATTR_COMMENTARY] = value; }
        }

        /// <summary>
        /// Gets the type of this <see cref="Variable"/>.
        /// Returns <see cref="VariableUserType.Global"/> if no user is assigned to this variable
        /// </summary>
        public VariableUserType UserType
        {
            get
            {
                // An empty user id counts as global, the same as null.
                if (!String.IsNullOrEmpty(UserIDAsString))
                {
                    return
                        VariableUserType.User;
                }
                return VariableUserType.Global;

            }
        }

        private string TranslateString(string message, params object[] args)
        {
            return String.Format(message, args);
        }


        private static List<char> FindInvalidVariableCharacters(string value)
        {
            List<char> result = null;
            if (!string.IsNullOrEmpty(value))
            {
                for (int i = 0; i < value.Length; i++)
                {
                    bool valid = IsValidVariableCharacter(value[i]);
                    if (!valid)
                    {
                        // The list is only allocated once an invalid character is found, so a
                        // valid key returns null.
                        result = result ?? new List<char>();
                        result.Add(value[i]);
                    }
                }
            }
            return result;
        }

        private static bool IsValidVariableCharacter(char c)
        {
            // ASCII letters, digits, underscore and blank only; accented letters and tabs are
            // rejected. Keep in step with Variables.VariableNamePattern.
            if ('A' <= c && c <= 'Z'
                || 'a' <= c && c <= 'z'
                || '0' <= c && c <= '9'
                || c == '_'
                || c == ' ')
            {
                return true;
            }
            return false;
        }
    }

    [Serializable]
    public class VariableFormatException : IndustryModelException
    {
        public VariableFormatException() { }
        public VariableFormatException(string message, params string[] args) : base(message, args) {  }
        public VariableFormatException(string message, System.Exception innerException, params string[] args) : base(message, innerException, args) {  }
    }
}
