/*
 * Holds three Oracle tablespace settings: default, temporary and index. Their settings attributes
 * expose them as combo boxes at positions 0 to 2. The choice lists and starting values are filled
 * lazily by the first GetDefaultValue call. That call reads the current user's tablespaces and
 * user defaults over the base class's Connection. The clone constructor copies the chosen names,
 * the loaded lists and the loaded flag, so a clone of a loaded instance does not query again.
 */
#region

using System.Collections.Generic;
using JetBrains.Annotations;

using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Data.DAL.Sys.Common;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;

#endregion

namespace Autodesk.Map.IM.Data.DAL.Oracle.Sys
{
    public class OracleDatabaseSettings : CommonDatabaseSettings
    {
        #region Constructor

        /// <summary>
        ///   Initializes settings with values from database (existing database) or defaults (new database).
        /// </summary>
        public OracleDatabaseSettings(Connection connection)
            : base(connection)
        {
        }

        #endregion Constructor

        /// <summary>
        ///   Initializes a clone of another <see cref="OracleDatabaseSettings"/> instance.
        /// </summary>
        /// <param name="settingsToClone">
        ///   The settings being cloned.
        /// </param>
        [Autodesk.Map.IM.Exception.BlameCallerForExceptionAttribute(typeof(global::System.ArgumentNullException))]
        protected OracleDatabaseSettings(
            [NotNull] OracleDatabaseSettings settingsToClone)
            : base(settingsToClone)
        {
            // The clone gets its own lists filled with the source's entries, so later additions to
            // one instance's lists do not show up in the other. Copying the flag along with them
            // keeps a clone of a loaded instance from appending the tablespace names a second
            // time.
            tableSpaceDataLoaded = settingsToClone.tableSpaceDataLoaded;
            defaultTablespace = settingsToClone.defaultTablespace;
            defaultTablespaces.AddRange(settingsToClone.defaultTablespaces);

            temporaryTablespace = settingsToClone.temporaryTablespace;
            temporaryTablespaces.AddRange(settingsToClone.temporaryTablespaces);

            indexTablespace = settingsToClone.indexTablespace;
            indexTablespaces.AddRange(settingsToClone.indexTablespaces);
        }

        #region Constants

        [global::Autodesk.Map.IM.Data.DAL.Sys.DatabaseSettingProperty.Attribute("DbSettingsDefaultTablespace", typeof(global::Autodesk.Map.IM.Data.DAL.Oracle.Properties.Resources), Position = 0, GuiRepresentation = global::Autodesk.Map.IM.Data.DAL.Sys.DatabaseSettingProperty.UiType.ComboBox, DefaultValue = DefaultValueDefaultTablesSpace)]
        public string DefaultTablespace
        {
            get { return defaultTablespace; }
            set
            {
                defaultTablespace = value;
            }
        }

        private const string DefaultValueDefaultTablesSpace = "USERS";

        [global::Autodesk.Map.IM.Data.DAL.Sys.DatabaseSettingProperty.Attribute("DbSettingsTemporaryTablespace", typeof(global::Autodesk.Map.IM.Data.DAL.Oracle.Properties.Resources), Position = 1, GuiRepresentation = global::Autodesk.Map.IM.Data.DAL.Sys.DatabaseSettingProperty.UiType.ComboBox, DefaultValue = DefaultValueTemporaryTablesSpace)]
        public string TemporaryTablespace
        {
            get { return temporaryTablespace; }
            set
            {
                temporaryTablespace = value;
            }
        }

        private const string DefaultValueTemporaryTablesSpace = "TEMP";

        [global::Autodesk.Map.IM.Data.DAL.Sys.DatabaseSettingProperty.Attribute("DbSettingsIndexTablespace", typeof(global::Autodesk.Map.IM.Data.DAL.Oracle.Properties.Resources), Position = 2, GuiRepresentation = global::Autodesk.Map.IM.Data.DAL.Sys.DatabaseSettingProperty.UiType.ComboBox, DefaultValue = DefaultValueIndexTablesSpace)]
        public string IndexTablespace
        {
            get { return indexTablespace; }
            set
            {
                indexTablespace = value;
            }
        }

        private const string DefaultValueIndexTablesSpace = "USERS";

        /// <summary>
        /// Set only by LoadTableSpaceData. While it is false, the names and lists still hold their
        /// initial state, unless they were copied from a loaded instance.
        /// </summary>
        private bool tableSpaceDataLoaded;

        private string defaultTablespace;
        /// <summary>
        /// Tablespace names offered as choices. They are typed object to match the
        /// IList&lt;object&gt; of GetDefaultValue, which hands out these same list instances, not
        /// copies.
        /// </summary>
        private readonly List<object> defaultTablespaces = new List<object>();

        private string temporaryTablespace;
        private readonly List<object> temporaryTablespaces = new List<object>();

        private string indexTablespace;
        private readonly List<object> indexTablespaces = new List<object>();

        #endregion Constants

        /// <summary>
        /// Loads the tablespace data on first use, then returns the current value and choice list
        /// for the named setting. The name is matched case-insensitively: "IndexTablespace" becomes
        /// "INDEXTABLESPACE". An unknown name yields null and a null list. A value assigned through
        /// a setter before the first call is replaced by the loaded one.
        /// </summary>
        public override object GetDefaultValue(string attributeName, out IList<object> defaultValues)
        {
            if (!tableSpaceDataLoaded)
            {
                LoadTableSpaceData();
            }

            switch (attributeName.ToUpperInvariant())
            {
                case "DEFAULTTABLESPACE":
                    defaultValues = defaultTablespaces;
                    return defaultTablespace;
                case "TEMPORARYTABLESPACE":
                    defaultValues = temporaryTablespaces;
                    return temporaryTablespace;
                case "INDEXTABLESPACE":
                    defaultValues = indexTablespaces;
                    return indexTablespace;
                default:
                    defaultValues = null;
                    return null;
            }
        }

        /// <summary>
        ///   Clones this instance. All values are set equal to this instance.
        /// </summary>
        public override object Clone()
        {
            return new OracleDatabaseSettings(this);
        }

        /// <summary>
        /// Sorts user_tablespaces rows by CONTENTS, compared ordinally and so case-sensitively.
        /// PERMANENT names become choices for both the default and the index setting, and TEMPORARY
        /// names for the temporary setting. Rows with other contents or a null column are skipped.
        /// Rows arrive in name order, so each list is alphabetical.
        /// </summary>
        private void LoadTableSpaceData()
        {
            using (var command = new Command(@"select TABLESPACE_NAME, CONTENTS from user_tablespaces order by TABLESPACE_NAME", Connection))
            {
                using (DataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        if (!reader.IsDBNull(0) && !reader.IsDBNull(1))
                        {
                            if (string.Equals("PERMANENT", reader.GetString(1), global::System.StringComparison.Ordinal))
                            {
                                defaultTablespaces.Add(reader.GetString(0));
                                indexTablespaces.Add(reader.GetString(0));
                            }
                            else if (string.Equals("TEMPORARY", reader.GetString(1), global::System.StringComparison.Ordinal))
                            {
                                temporaryTablespaces.Add(reader.GetString(0));
                            }
                        }
                    }
                }
            }

            // The user's own defaults from USER_USERS come first. When no row or an empty value
            // comes back, USERS and TEMP are used. The index tablespace is not read and always
            // starts as USERS.
            defaultTablespace = this.ReadDefaultTablespace("DEFAULT_TABLESPACE");
            if (string.IsNullOrEmpty(defaultTablespace))
            {
                defaultTablespace = DefaultValueDefaultTablesSpace;
            }

            temporaryTablespace = this.ReadDefaultTablespace("TEMPORARY_TABLESPACE");
            if (string.IsNullOrEmpty(temporaryTablespace))
            {
                temporaryTablespace = OracleDatabaseSettings.DefaultValueTemporaryTablesSpace;
            }

            indexTablespace = DefaultValueIndexTablesSpace;

            // Set last, only after every query above has completed.
            tableSpaceDataLoaded = true;
        }

        /// <summary>
        /// Reads one column of the current user's USER_USERS row. The column name goes into the SQL
        /// as given, and both callers pass a fixed column name. The user name is upper-cased and
        /// its quotes doubled for the literal. Returns null when no row matches. The cast requires
        /// an Oracle identifier.
        /// </summary>
        private string ReadDefaultTablespace(string tablespace)
        {
            string ret = null;

            var _connectionIdentifier = (ConnectionIdentifier.Oracle)Connection.Identifier;

            string sql = "select " + tablespace + " from USER_USERS where upper(USERNAME)='" +
                         _connectionIdentifier.UserName.ToUpper().Replace("'", "''") + "'";
            using (var command = new Command(sql, Connection))
            {
                using (DataReader reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        ret = reader.GetString(0);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns null for null input and the same instance for an OracleDatabaseSettings. Any
        /// other implementation causes an ArgumentException.
        /// </summary>
        public static OracleDatabaseSettings GetOracleDatabaseSettings(IDatabaseSettings databaseSettings)
        {
            var oracleDatabaseSettings = databaseSettings as OracleDatabaseSettings;
            if (databaseSettings != null && oracleDatabaseSettings == null)
            {
                throw new global::System.ArgumentException("IDatabaseSettings is not of type OracleDatabaseSettings");
            }
            return oracleDatabaseSettings;
        }
    }
}
