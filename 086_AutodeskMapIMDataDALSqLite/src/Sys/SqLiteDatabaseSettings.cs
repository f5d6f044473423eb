namespace Autodesk.Map.IM.Data.DAL.SqLite.Sys
{
    #region Namespaces
    using JetBrains.Annotations;
    using System;
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Data.DAL.Sys.Common;
    using Autodesk.Map.IM.Data.Provider;
    using Autodesk.Map.IM.Exception;
    using Autodesk.Map.IM.Data.DAL.Sys;

    #endregion

    /// <summary>
    /// Represents the database settings of a SqLite connection.
    /// </summary>
    /// <remarks><para>
    /// This class implements the backing for the properties of
    /// the database settings.
    /// </para></remarks>
    public class SqLiteDatabaseSettings : CommonDatabaseSettings
    {
        //constructors

        /// <see cref="CommonDatabaseSettings(Provider.Connection)"/>
        public SqLiteDatabaseSettings(Connection connection)
            : base(connection)
        {
        }

        /// <summary>
        /// Clone constructor.
        /// </summary>
        /// <param name="settingsToClone">The settings to clone.</param>
        [BlameCallerForException(typeof(ArgumentNullException))]
        protected SqLiteDatabaseSettings(SqLiteDatabaseSettings settingsToClone)
            : base(settingsToClone)
        {
        }

        //methods
        public override object Clone()
        {
            return new SqLiteDatabaseSettings(this);
        }

        /// <summary>
        /// Tries to cast databaseSettings as a SqLiteDatabaseSettings
        /// </summary>
        /// <param name="databaseSettings">The database settings.</param>
        /// <returns>SqLite database settings. Null if databaseSettings is null.</returns>
        /// <exception cref="ArgumentException">Thrown when the IDatabaseSettings object passed is not of type SqLiteDatabaseSettings.</exception>
        public static SqLiteDatabaseSettings GetSqLiteDatabaseSettings([NotNull] IDatabaseSettings databaseSettings)
        {
            SqLiteDatabaseSettings sqliteDb = databaseSettings as SqLiteDatabaseSettings;
            // A null argument returns null. Any other settings type throws ArgumentException.
            if (databaseSettings != null && sqliteDb == null)
            {
                throw new ArgumentException("IDatabaseSettings is not of type SqLiteDocumentSettings");
            }
            return sqliteDb;
        }
    }
}
