namespace Autodesk.Map.IM.Data.DAL.SqlServer.Sys
{
    using Autodesk.Map.IM.Data.DAL.Sys;
    using Autodesk.Map.IM.Data.DAL.Sys.Common;
    using Autodesk.Map.IM.Data.Provider;
    using Autodesk.Map.IM.Data.Sys;
    using Autodesk.Map.IM.Graphic;
    using global::System;
    using JetBrains.Annotations;
    using SqlServerCommand = Provider.Command;

    /// <summary>
    /// Documen settings specific to MSSQL platforms.
    /// </summary>
    public class SqlServerDocumentSettings : CommonDocumentSettings
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="SqlServerDocumentSettings" /> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public SqlServerDocumentSettings(Connection connection)
            : base(connection)
        {
        }

        #endregion

        #region Implemented Interfaces

        #region IDocumentSettings

        /// <summary>
        /// Sets the setting with the given name.
        /// </summary>
        /// <param name="infoName">The name which identifies the setting.</param>
        /// <param name="stringValue">The current value to use in string format</param>
        /// <param name="numericValue">The current value to use in numeric format</param>
        /// <returns>true if the info was handled and the value loaded</returns>
        public override bool SetValueFromTbInfo(string infoName, string stringValue, double? numericValue)
        {
            // Every handled spatial key also clears NoSpatialSettingsFound, so one stored key is
            // enough to mark the settings as found. A null numeric value falls back to the same
            // defaults the parameterless SqlServerSpatialSettings constructor uses.
            switch (infoName)
            {
                case "DEFAULT_DIMENSION":
                    // The double is truncated toward zero by the cast, e.g. 2.9 gives 2.
                    SqlServerSpatialSettings.Dimension = numericValue.HasValue ? (int)numericValue.Value : 2;
                    SqlServerSpatialSettings.NoSpatialSettingsFound = false;
                    return true;
                case "DEFAULT_SPATIAL_MAX_X":
                    SqlServerSpatialSettings.MaxX = numericValue ?? 1000000.0;
                    SqlServerSpatialSettings.NoSpatialSettingsFound = false;
                    return true;
                case "DEFAULT_SPATIAL_MAX_Y":
                    SqlServerSpatialSettings.MaxY = numericValue ?? 1000000.0;
                    SqlServerSpatialSettings.NoSpatialSettingsFound = false;
                    return true;
                case "DEFAULT_SPATIAL_MIN_X":
                    SqlServerSpatialSettings.MinX = numericValue ?? -10.0;
                    SqlServerSpatialSettings.NoSpatialSettingsFound = false;
                    return true;
                case "DEFAULT_SPATIAL_MIN_Y":
                    SqlServerSpatialSettings.MinY = numericValue ?? -10.0;
                    SqlServerSpatialSettings.NoSpatialSettingsFound = false;
                    return true;
                case "DEFAULT_SPATIAL_TOLERANCE":
                    SqlServerSpatialSettings.SpatialTolerance = numericValue ?? 0.0005;
                    SqlServerSpatialSettings.NoSpatialSettingsFound = false;
                    return true;
                case "DEFAULT_SRID":
                    // A missing or zero SRID means no coordinate system, and no structure lookup
                    // is made.
                    if (!numericValue.HasValue || numericValue == 0)
                    {
                        SqlServerSpatialSettings.CoordinateSystem = null;
                    }
                    else
                    {
                        var structureSupport = Factory.GetInstance(Connection).CreateStructureSupport(Connection);

                        // The double is cast to int and then widened to long, so a fractional SRID
                        // is truncated, e.g. 4326.0 gives 4326.
                        SqlServerSpatialSettings.CoordinateSystem = structureSupport.GetCoordinateSystem((long)(int)numericValue.Value);
                    }

                    SqlServerSpatialSettings.NoSpatialSettingsFound = false;
                    return true;
                default:
                    // Keys not handled here go to the common settings, whose return value tells
                    // whether they were handled.
                    return base.SetValueFromTbInfo(infoName, stringValue, numericValue);
            }
        }

        #endregion

        #endregion

        #region NonPublic Methods

        /// <summary>
        /// Creates the database settings.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns>Returns the created settings.</returns>
        protected override IDatabaseSettings CreateDatabaseSettings(Connection connection)
        {
            return new SqlServerDatabaseSettings(connection);
        }

        /// <summary>
        /// Creates spatial settings.
        /// </summary>
        /// <param name="tbConnection">The applicable <see cref="TBConnection"/> or <see langword="null"/> if no <see cref="TBConnection"/> is available.</param>
        /// <returns>Returns the created spatial settings.</returns>
        protected override ISpatialSettings CreateSpatialSettings(TBConnection tbConnection)
        {
            // Without a TBConnection the settings use fixed defaults; with one, the values are
            // read from the connection.
            return tbConnection == null ? new SqlServerSpatialSettings() : new SqlServerSpatialSettings(tbConnection);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the database settings.
        /// </summary>
        /// <value>The database settings.</value>
        public SqlServerDatabaseSettings SqlServerDatabaseSettings
        {
            get
            {
                // Returns null rather than throwing when DatabaseSettings holds some other
                // implementation.
                return DatabaseSettings as SqlServerDatabaseSettings;
            }

            set
            {
                DatabaseSettings = value;
            }
        }

        /// <summary>
        /// Gets or sets the spatial settings.
        /// </summary>
        /// <value>The spatial settings.</value>
        public SqlServerSpatialSettings SqlServerSpatialSettings
        {
            get
            {
                return this.SpatialSettings as SqlServerSpatialSettings;
            }

            set
            {
                this.SpatialSettings = value;
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Returns the current <see cref="SqlServerDocumentSettings"/> instance.
        /// </summary>
        /// <param name="documentSettings">The document settings.</param>
        /// <returns>Returns the current document settings.</returns>
        public static SqlServerDocumentSettings GetSqlServerDocumentSettings([NotNull] IDocumentSettings documentSettings)
        {
            // A null argument returns null; only a non-null argument of the wrong type throws.
            var result = documentSettings as SqlServerDocumentSettings;

            if (documentSettings != null && result == null)
            {
                throw new ArgumentException("IDocumentSettings is not of type SqlServerDocumentSettings");
            }

            return result;
        }

        #endregion
    }
}
