using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.MetaData;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// The client interface for the variable definitions stored in the database.
    /// </summary>
    public class Variables : MetaDataList<Variable>
    {
        private Table _table;
		private readonly TBConnection _tbConnection;

        /// <summary>
        /// Initializes a new Variables instance.
        /// </summary>
        /// <remarks>
        /// This constructor must be called by the <see cref="TBConnection"/> opening 
        /// the current connection.
        /// </remarks>
		public Variables([NotNull] TBConnection connection)
            : base(() => new Variable(connection))
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            _tbConnection = connection;
        	// Matches a bracketed name of one or more allowed characters, e.g. "[Road Name]" gives
        	// VariableName "Road Name" and DefVariable "[Road Name]".
        	string reg = string.Format("(?<DefVariable>\\[(?<VariableName>{0}+?)\\])", VariableNamePattern);
            // Built lazily so the compiled regex costs nothing until text is first scanned.
            _regVariables = new Lazy<Regex>(() => new Regex(reg, RegexOptions.IgnoreCase | RegexOptions.Compiled));
        }

        /// <summary>
        /// A <see cref="Table"/> instance for the physical variables table.
        /// </summary>
        [NotNull]
        protected override Table Table
        {
            get
            {
                if (_table == null)
                {
                    _table = new DBTable(_tbConnection, TABLE_NAME);
                }
                return _table;
            }
        }

        public const string TABLE_NAME = "TB_VARIABLE";
        private Lazy<Regex> _regVariables;
		/// <summary>
		/// Must allow the same characters as Variable.IsValidVariableCharacter, or valid keys would
		/// never be found in text.
		/// </summary>
		public const string VariableNamePattern = "[a-zA-Z0-9_ ]";

        /// <summary>
        /// Gets the unique identifier of the current user.
        /// </summary>
        /// <remarks>
        /// Needed if you want to change variables for the current user.
        /// </remarks>
        public Guid UserID
        {
            get
            {
				if (_tbConnection.TBSysConnection.SelectedUser != null)
                {
					return _tbConnection.TBSysConnection.SelectedUser.ID;
                }
                // With no selected user, Guid.Empty is used, so only variables stored under that
                // id count as user variables.
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Gets the item specified by the unique identifier.
        /// </summary>
        public Variable this[long id]
        {
            get
            {
                Variable item;
                TryGetWithIndex("ID", id, out item);
                return item;
            }
        }

        /// <summary>
        /// Gets the item specified by the key.
        /// </summary>
        public Variable this[string key]
        {
            get
            {
                Variable candidate = null;
                ICollection<Variable> results;
                // A variable of the current user takes precedence over a global one with the same
                // key; the last global match is kept as the fallback.
                if (TryGetWithIndex("KEY", key, out results) && results != null)
                {
                    foreach (var item in results)
                    {
                        if (item.UserType == VariableUserType.Global)
                        {
                            candidate = item;
                        }
                        else
                        {
                            // Ordinal comparison against the Guid's default "D" format, e.g. lower
                            // case with hyphens; stored ids in other casing do not match.
                            if (string.Equals(item.UserIDAsString, UserID.ToString()))
                            {
                                return item;
                            }
                        }
                    }
                }
                return candidate;
            }
        }

        /// <summary>
        /// Returns only variables with no userID
        /// </summary>
        public Variable GlobalVariable(string key)
        {
            ICollection<Variable> results;
            // Unlike the key indexer, this only considers global items of the KEY index lookup.
            if (TryGetWithIndex("KEY", key, out results) && results != null)
            {
                foreach (var item in results)
                {
                    if (item.UserType == VariableUserType.Global)
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Determines whether a variable with the given identifier exists
        /// </summary>
        public bool Contains(long id)
        {
            return this[id] != null;
        }

        /// <summary>
        /// Determines whether an variable exists with the specified name.
        /// </summary>
        public bool ContainsVariable(string key)
        {
            return GlobalVariable(key) != null;
        }

        /// <summary>
        /// Determines whether a variable with the given key exists for the current user.
        /// </summary>
        public bool ContainsUserVariable(string key)
        {
            ICollection<Variable> fnd;
            if (TryGetWithIndex("KEY", key, out fnd) && fnd != null)
            {
                foreach (Variable item in fnd)
                {
                    if (String.Equals(item.UserIDAsString, UserID.ToString()))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Gets all the variables in the defined string.
        /// </summary>
        /// <returns>
        /// Every existing variable is only returned once
        /// </returns>
        public ArrayList GetAllVariablesInString(string value)
        {
            Hashtable allMatches = new Hashtable();
            MatchCollection allMatchResults = _regVariables.Value.Matches(value);
            foreach (Match match in allMatchResults)
            {
                if (match.Groups["VariableName"].Success)
                {
                    // The Hashtable keys drop duplicate names; the order of the result is not
                    // defined.
                    allMatches[match.Groups["VariableName"].Value] = null;
                }
            }
            return new ArrayList(allMatches.Keys);
        }

        /// <summary>
        /// Replaces all variables in the definition.
        /// </summary>
        public String ReplaceAllVariablesInString(string value)
        {
            StringBuilder newString = new StringBuilder(value);
            MatchCollection allMatches = _regVariables.Value.Matches(value);
            foreach (Match m in allMatches)
            {
                String g = m.Groups["VariableName"].Value;
                Variable resItem = null;
                // Resolved through the key indexer, so a user's own value replaces a global one.
                resItem = this[g];
                if (resItem != null)
                {
                    String ty = m.Groups["DefVariable"].Value;
                    String tz = resItem.Value;
                    // Replaces every occurrence of the bracketed text, so a repeated name is
                    // handled by its first match and later matches find nothing left.
                    newString.Replace(ty, tz);
                }
            }
            return newString.ToString();
        }

        internal string ListUserKeyValue(string key)
        {
            return key.ToUpper() + ":" + UserID;
        }

        /// <summary>
        /// Gets the filter condition restricting the variables to global ones and those of the current user
        /// </summary>
        /// <inheritdoc />
        protected override Condition GetFilterCondition(QTable table, QTable[] joinTables)
        {
            QField useridField = new QField(table, "USER_ID");
            // Loads only global variables and those of the current user; other users' variables
            // are never read.
            return useridField.IsNull | useridField == UserID.ToString();
        }
    }
}
