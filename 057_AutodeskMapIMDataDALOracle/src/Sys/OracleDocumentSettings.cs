using System;
using Autodesk.Map.IM.Data.DAL.Oracle.Structure;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Data.DAL.Sys.Common;

namespace Autodesk.Map.IM.Data.DAL.Oracle.Sys
{
    /// <summary>
    /// Represents the specific Oracle object model document settings and are used inside <see cref="TBSysConnection"/>
    /// to get Connection support for the document properties contained in the Oracle object model.
    /// </summary>
    /// <remarks>
    /// This class is used to provide the basic support in the Topobase Client, but is not
    /// sufficient for all required operations. E.g. when a user connects to the Topobase Client
    /// t-base needs more details and access to more structures to provide all the functionality.
    /// </remarks>
    public class OracleDocumentSettings : CommonDocumentSettings
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OracleDocumentSettings"/> class.
        /// </summary>
        /// <param name="connection">Connection to an Oracle database.</param>
        public OracleDocumentSettings(Connection connection)
            : base(connection)
        {
        }

        /// <summary>
        /// Creates the database settings.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns>IDatabaseSettings.</returns>
        protected override IDatabaseSettings CreateDatabaseSettings(Connection connection)
        {
            // The base class calls this factory, so the Oracle-typed DatabaseSettings property
            // below relies on this returning OracleDatabaseSettings.
            return new OracleDatabaseSettings(connection);
        }

        /// <summary>
        /// Creates a new spatial settings object.
        /// </summary>
        /// <param name="tbConnection">The current <see cref="TBConnection"/>. May be <c>null</c>.</param>
        /// <returns>A new spatial settings object for Oracle.</returns>
        protected override ISpatialSettings CreateSpatialSettings(TBConnection tbConnection)
        {
            // Without a connection the defaults are fixed constants; with one they are read from
            // the connection on first use and then cached.
            return tbConnection == null ? new OracleSpatialSettings() : new OracleSpatialSettings(tbConnection);
        }
        
        #region Properties

        /// <summary>
        /// Gets the oracle database settings.
        /// </summary>
        public OracleDatabaseSettings OracleDatabaseSettings
        {
            // The cast yields null rather than throwing if the base holds a non-Oracle settings
            // object, so callers below would fail with a null reference.
            get { return DatabaseSettings as OracleDatabaseSettings; }
            set { DatabaseSettings = value; }
        }

        /// <summary>
        /// Gets the oracle spatial settings.
        /// </summary>
        public OracleSpatialSettings OracleSpatialSettings
        {
            get { return SpatialSettings as OracleSpatialSettings; }
            set { SpatialSettings = value; }
        }

        #endregion

        /// <summary>
        /// Sets the value from TOPOBASE entry.
        /// </summary>
        /// <param name="infoName">Name of the information.</param>
        /// <param name="stringValue">The string value.</param>
        /// <param name="numericValue">The numeric value.</param>
        /// <returns><c>true</c> if the entry was applicable, <c>false</c> otherwise.</returns>
        public override bool SetValueFromTbInfo(string infoName, string stringValue, double? numericValue)
        {
            // Each spatial key clears NoSpatialSettingsFound, so reading any one of them marks the
            // document as having spatial settings; INDEX_TABLESPACE does not.
            switch (infoName)
            {
                case "DEFAULT_DIMENSION":
                    // A missing numeric value falls back to the same defaults that GetDefaultValue
                    // reports; a fractional value is truncated, e.g. 2.9 becomes 2.
                    OracleSpatialSettings.Dimension = numericValue.HasValue ? (int) numericValue.Value : 2;
                    OracleSpatialSettings.NoSpatialSettingsFound = false;
                    return true;

                case "DEFAULT_SPATIAL_MAX_X":
                    OracleSpatialSettings.MaxX = numericValue.HasValue ? numericValue.Value : 1e6;
                    OracleSpatialSettings.NoSpatialSettingsFound = false;
                    return true;

                case "DEFAULT_SPATIAL_MAX_Y":
                    OracleSpatialSettings.MaxY = numericValue.HasValue ? numericValue.Value : 1e6;
                    OracleSpatialSettings.NoSpatialSettingsFound = false;
                    return true;

                case "DEFAULT_SPATIAL_MAX_Z":
                    OracleSpatialSettings.MaxZ = numericValue.HasValue ? numericValue.Value : 10000d;
                    OracleSpatialSettings.NoSpatialSettingsFound = false;
                    return true;

                case "DEFAULT_SPATIAL_MIN_X":
                    OracleSpatialSettings.MinX = numericValue.HasValue ? numericValue.Value : -10d;
                    OracleSpatialSettings.NoSpatialSettingsFound = false;
                    return true;

                case "DEFAULT_SPATIAL_MIN_Y":
                    OracleSpatialSettings.MinY = numericValue.HasValue ? numericValue.Value : -10d;
                    OracleSpatialSettings.NoSpatialSettingsFound = false;
                    return true;

                case "DEFAULT_SPATIAL_MIN_Z":
                    OracleSpatialSettings.MinZ = numericValue.HasValue ? numericValue.Value : -10d;
                    OracleSpatialSettings.NoSpatialSettingsFound = false;
                    return true;

                case "DEFAULT_SPATIAL_TOLERANCE":
                    OracleSpatialSettings.SpatialTolerance = numericValue.HasValue ? numericValue.Value : 0.0005;
                    OracleSpatialSettings.NoSpatialSettingsFound = false;
                    return true;

                case "DEFAULT_SRID":
                    // Zero is treated like a missing SRID and leaves the document without
                    // coordinate system details, skipping the database lookup.
                    if (!numericValue.HasValue || numericValue.Value == 0)
                    {
                        OracleSpatialSettings.CoordinateSystemDetails = null;
                    }
                    else
                    {
                        var oracleStructureSupport = new OracleStructureSupport(Connection);
                        // Setting the details also sets the base CoordinateSystem and marks the
                        // cache as filled, so no second lookup happens on read.
                        OracleSpatialSettings.CoordinateSystemDetails = oracleStructureSupport.GetCoordinateSystemDetails((long) numericValue.Value);
                    }
                    OracleSpatialSettings.NoSpatialSettingsFound = false;
                    return true;

                case "INDEX_TABLESPACE":
                    OracleDatabaseSettings.IndexTablespace = stringValue;
                    return true;
            }

            // Unknown keys fall through to the common settings, which decide whether the entry
            // applies.
            return base.SetValueFromTbInfo(infoName, stringValue, numericValue);
        }

        /// <summary>
        /// Gets the oracle document settings.
        /// </summary>
        /// <param name="documentSettings">The document settings.</param>
        /// <returns>OracleDocumentSettings.</returns>
        public static OracleDocumentSettings GetOracleDocumentSettings(IDocumentSettings documentSettings)
        {
            var oracleDocumentSettings = documentSettings as OracleDocumentSettings;
            // Null input returns null; only a non-null object of another type is rejected.
            if (documentSettings != null && oracleDocumentSettings == null)
            {
                throw new ArgumentException("IDocumentSettings is not of type OracleDocumentSettings");
            }
            return oracleDocumentSettings;
        }
    }
}
