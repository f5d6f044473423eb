/*
 * Adds SQL Server typing to the shared database settings. It offers a plain constructor, a copy
 * constructor that Clone uses, and a static helper that narrows the general settings interface to
 * this type. All copying of state is left to the base class.
 */
using System;

using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Data.DAL.Sys.Common;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.DAL.SqlServer.Sys
{
    public class SqlServerDatabaseSettings : CommonDatabaseSettings
    {
        #region constructors

        public SqlServerDatabaseSettings(Connection connection)
            : base(connection)
        { }

        [BlameCallerForException(typeof(ArgumentNullException))]
        public SqlServerDatabaseSettings([NotNull] SqlServerDatabaseSettings settingsToClone)
            : base(settingsToClone)
        { }
        #endregion constructors

        #region public methods

        public override object Clone()
        {
            return new SqlServerDatabaseSettings(this);
        }
        #endregion public methods

        #region static methods

        /// <summary>
        /// A null argument passes straight through and comes back as null. A non-null argument of
        /// any other settings type throws ArgumentException instead of returning null.
        /// </summary>
        public static SqlServerDatabaseSettings GetSqlServerDatabaseSettings([NotNull] IDatabaseSettings databaseSettings)
        {
            SqlServerDatabaseSettings ret = databaseSettings as SqlServerDatabaseSettings;
            if (databaseSettings != null && ret == null)
            {
                throw new ArgumentException("IDatabaseSettings is not of type SqlServerDocumentSettings");
            }

            return ret;
        }


        #endregion static methods
    }
}
