/*
 * Holds the spatial tolerance, X/Y/Z extents and coordinate system details for an Oracle document,
 * reading every extent value through a delegate that can return a fixed default, a value looked up
 * from a TBConnection, or a value assigned through a setter. The parameterless constructor fills
 * the delegates with constants, the TBConnection constructor points them at the connection's
 * default properties, and the cloning constructor shares the source's delegates and cache. Setting
 * CoordinateSystem clears the details cache so the next read of CoordinateSystemDetails rebuilds
 * it, while setting CoordinateSystemDetails writes the base coordinate system and fills the cache
 * directly. Validate, named in the class attribute, checks that each minimum lies below its
 * maximum.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Autodesk.Map.IM.Data.DAL.Oracle.Properties;
using Autodesk.Map.IM.Data.DAL.Oracle.Structure;
using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Data.DAL.Sys.Common;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Tools.Delegates;
using Autodesk.Map.IM.Tools.DataValidation;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.DAL.Oracle.Sys
{
    /// <summary>
    /// Stores the Oracle spatial settings of a document.
    /// </summary>
    [CustomLayerValidationRule("Autodesk.Map.IM.Data.DAL.Oracle.Sys.OracleSpatialSettings, Autodesk.Map.IM.Data.DAL.Oracle", "Validate")]
    public class OracleSpatialSettings : CommonSpatialSettings
    {
        /// <summary>
        /// Only changed through NoSpatialSettingsFound and the cloning constructor;
        /// OracleDocumentSettings.SetValueFromTbInfo clears it whenever it applies one of the
        /// spatial entries.
        /// </summary>
        private bool noSpatialSettingsFound;

        /// <summary>
        /// Each extent is stored as a delegate, not a value: the getter invokes it and the setter
        /// replaces it with a lambda returning the new value, so an assigned value takes over from
        /// a connection lookup.
        /// </summary>
        private Func<double> spatialTolerance;
        private Func<double> minX;
        private Func<double> maxX;
        private Func<double> minY;
        private Func<double> maxY;
        private Func<double> minZ;
        private Func<double> maxZ;

        /// <summary>
        /// Readonly, so the way details are built is fixed at construction; only its result is kept
        /// in the two fields below.
        /// </summary>
        private readonly Func<CoordinateSystemDetails> coordinateSystemDetails;
        /// <summary>
        /// Kept separate from cachedCoordinateSystemDetails so that a null result also counts as
        /// cached and is not rebuilt on every read.
        /// </summary>
        private bool coordinateSystemDetailsAreCached;
        private CoordinateSystemDetails cachedCoordinateSystemDetails;

        /// <summary>
        /// Initializes a new instance of the <see cref="OracleSpatialSettings"/> class.
        /// </summary>
        /// <remarks>
        /// This constructor may be used to create <see cref="OracleSpatialSettings"/>
        /// without an actual <see cref="TBConnection"/> and <see cref="TBSysConnection"/>.
        /// </remarks>
        public OracleSpatialSettings()
        {
            // These constants match GetDefaultValue and the DefaultValue of the property
            // attributes, for example MinX -10 and MaxX 1e6, so the three places must change
            // together.
            spatialTolerance = () => 0.0005;
            minX = () => -10d;
            maxX = () => 1e6;
            minY = () => -10d;
            maxY = () => 1e6;
            minZ = () => -10d;
            maxZ = () => 10000d;

            // Default implementation which uses an 'OracleCsDescription' containing its values from the 
            // 'CoordinateSystem' CsDescription. If the value is null, no details are returned.
            coordinateSystemDetails = () =>
            {
                // The property is read when the delegate runs, not when it is created, so a
                // coordinate system assigned later is picked up.
                var coordinateSystem = CoordinateSystem;
                if (coordinateSystem == null)
                {
                    return null;
                }
                // A description that is not already an OracleCsDescription is rebuilt as one from
                // its Id, Name and Wkt, with null as the fourth argument.
                var oracleCoordinateSystem = coordinateSystem as OracleCsDescription;
                if (oracleCoordinateSystem == null)
                {
                    oracleCoordinateSystem = new OracleCsDescription(coordinateSystem.Id, coordinateSystem.Name, coordinateSystem.Wkt, null);
                }

                // The details report both XY and XYZ dimensionality; the length unit and the
                // Cartesian flag are wrapped in Lazy so they are only read from the description
                // when asked for.
                return new CoordinateSystemDetails(
                    oracleCoordinateSystem, CoordinateSystemDetails.SupportedDimensionality.XY | CoordinateSystemDetails.SupportedDimensionality.XYZ,
                    new Autodesk.Map.IM.Tools.Delegates.Lazy<Data.UnitSupport.UnitDefinition>(() => oracleCoordinateSystem.LengthUnit),
                    new Autodesk.Map.IM.Tools.Delegates.Lazy<bool>(() => oracleCoordinateSystem.IsCarthesian));
            };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OracleSpatialSettings"/> class.
        /// </summary>
        /// <param name="tbConnection">The open <see cref="TBConnection"/>.</param>
        public OracleSpatialSettings([NotNull] TBConnection tbConnection) : base(tbConnection)
        {
            // Each delegate reads the matching Default property of the captured tbConnection and
            // is passed through GetCached before being stored.
            spatialTolerance = new Func<double>(() => tbConnection.DefaultSpatialTolerance).GetCached();
            minX = new Func<double>(() => tbConnection.DefaultMinX).GetCached();
            maxX = new Func<double>(() => tbConnection.DefaultMaxX).GetCached();
            minY = new Func<double>(() => tbConnection.DefaultMinY).GetCached();
            maxY = new Func<double>(() => tbConnection.DefaultMaxY).GetCached();
            minZ = new Func<double>(() => tbConnection.DefaultMinZ).GetCached();
            maxZ = new Func<double>(() => tbConnection.DefaultMaxZ).GetCached();
            // Unlike the parameterless version, this asks the database through
            // OracleStructureSupport for the SRID of the coordinate system and then loads the
            // details stored for that SRID.
            coordinateSystemDetails = () =>
                {
                    ICsDescription coordinateSystem = CoordinateSystem;
                    if (coordinateSystem == null)
                    {
                        return null;
                    }
                    var structureSupport = new OracleStructureSupport(tbConnection);
                    var srid = structureSupport.GetSrid(coordinateSystem);
                    
                    return structureSupport.GetCoordinateSystemDetails(srid);
                };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OracleSpatialSettings"/> class as a clone of the given one.
        /// </summary>
        /// <param name="settingsToClone">The settings to clone.</param>
        [BlameCallerForException(typeof(ArgumentNullException))]
        protected OracleSpatialSettings([NotNull] OracleSpatialSettings settingsToClone)
            : base(settingsToClone)
        {
            // The delegates are shared with the source, not recreated, so connection-backed values
            // still refer to the source's tbConnection.
            noSpatialSettingsFound = settingsToClone.noSpatialSettingsFound;

            spatialTolerance = settingsToClone.spatialTolerance;
            minX = settingsToClone.minX;
            maxX = settingsToClone.maxX;
            minY = settingsToClone.minY;
            maxY = settingsToClone.maxY;
            minZ = settingsToClone.minZ;
            maxZ = settingsToClone.maxZ;

            coordinateSystemDetails = settingsToClone.coordinateSystemDetails;
            // Copying the cache flag and value means a clone of settings that already built their
            // details returns the same object without rebuilding it.
            coordinateSystemDetailsAreCached = settingsToClone.coordinateSystemDetailsAreCached;
            cachedCoordinateSystemDetails = settingsToClone.cachedCoordinateSystemDetails;
        }

        #region Setting metadata

        /// <summary>
        /// Gets the default value of the given setting.
        /// </summary>
        /// <param name="attributeName">The attribute name of the setting.</param>
        /// <param name="defaultValues">Outputs the values which are allowed as default.</param>
        /// <returns>The default value of the given attribute.</returns>
        public override object GetDefaultValue([NotNull] string attributeName, out IList<object> defaultValues)
        {
            // Matching ignores case through ToUpperInvariant, e.g. "MinX" becomes "MINX" and
            // yields -10; defaultValues is null on every path.
            switch (attributeName.ToUpperInvariant())
            {
                case "DIMENSIONS":
                    defaultValues = null;
                    return 2;

                // A null default coordinate system leads the default details delegate to return
                // null.
                case "COORDINATESYSTEM":
                    defaultValues = null;
                    return null;

                case "SPATIALTOLERANCE":
                    defaultValues = null;
                    return 0.0005;

                case "MINX":
                    defaultValues = null;
                    return -10d;

                case "MINY":
                    defaultValues = null;
                    return -10d;

                case "MINZ":
                    defaultValues = null;
                    return -10d;

                case "MAXX":
                    defaultValues = null;
                    return 1e6;

                case "MAXY":
                    defaultValues = null;
                    return 1e6;

                case "MAXZ":
                    defaultValues = null;
                    return 10000d;
            }

            // Unknown names also return null, so a caller cannot tell them apart from
            // COORDINATESYSTEM by the return value alone.
            defaultValues = null;
            return null;
        }

        #endregion
        
        /// <summary>
        /// Special override which is needed to reset the cached <see cref="CoordinateSystemDetails"/>.
        /// </summary>
        /// <value>The coordinate system.</value>
        public override ICsDescription CoordinateSystem
        {
            get
            {
                return base.CoordinateSystem;
            }
            set
            {
                // The base value is set before the cache is cleared, so the next
                // CoordinateSystemDetails read runs the delegate against the new coordinate
                // system.
                base.CoordinateSystem = value;
                coordinateSystemDetailsAreCached = false;
                cachedCoordinateSystemDetails = null;
            }
        }

        /// <summary>
        /// Clones this instance into a new instance.
        /// </summary>
        /// <returns>The cloned instance.</returns>
        public override object Clone()
        {
            // Goes through the protected copy constructor, so the clone shares delegates and
            // cached details with this instance.
            return new OracleSpatialSettings(this);
        }

        /// <summary>
        /// Defines if the implementation supports 3D.
        /// </summary>
        /// <value><c>true</c> if the implementation supports 3D; otherwise, <c>false</c>.</value>
        public override bool Supports3D
        {
            get
            {
                // Always true; the Z extents are still hidden at dimension 2 through
                // DisabledDimension on MinZ and MaxZ.
                return true;
            }
        }

        internal bool NoSpatialSettingsFound
        {
            get { return noSpatialSettingsFound; }
            set { noSpatialSettingsFound = value; }
        }

        /// <summary>
        /// The tolerance must be below 1e12, as EqualsMaximumIsValid is false; Row and Position
        /// place the setting in the settings layout.
        /// </summary>
        [RangeDoubleValidationRule(0, 1e12, ErrorMessageKey = "ErrorToleranceInvalidRange", EqualsMaximumIsValid = false)]
        [SpatialSettingProperty.Attribute("DbSettingsSpatialTolerance", typeof(Resources), Row = 0, Position = 1,
            DefaultValue = 0.0005)]
        public double SpatialTolerance
        {
            get
            {
                return spatialTolerance();
            }

            set
            {
                // The lambda captures value, replacing any earlier delegate, including one backed
                // by the connection.
                spatialTolerance = () => value;
            }
        }

        /// <summary>
        /// Both bounds are excluded here, so exactly -1e12 or 1e12 is rejected; the same range
        /// applies to every extent property.
        /// </summary>
        [RangeDoubleValidationRule(-1e12, 1e12, ErrorMessageKey = "ErrorMinXInvalidRange", EqualsMaximumIsValid = false, EqualsMinimumIsValid = false)]
        [SpatialSettingProperty.Attribute("DbSettingsMinX", typeof(Resources), Row = 1, Position = 1,
            DefaultValue = -10d)]
        public double MinX
        {
            get
            {
                return minX();
            }

            set
            {
                minX = () => value;
            }
        }

        [RangeDoubleValidationRule(-1e12, 1e12, ErrorMessageKey = "ErrorMaxXInvalidRange", EqualsMaximumIsValid = false, EqualsMinimumIsValid = false)]
        [SpatialSettingProperty.Attribute("DbSettingsMaxX", typeof(Resources), Row = 1, Position = 2,
            DefaultValue = 1e6)]
        public double MaxX
        {
            get
            {
                return maxX();
            }

            set
            {
                maxX = () => value;
            }
        }

        [RangeDoubleValidationRule(-1e12, 1e12, ErrorMessageKey = "ErrorMinYInvalidRange", EqualsMaximumIsValid = false, EqualsMinimumIsValid = false)]
        [SpatialSettingProperty.Attribute("DbSettingsMinY", typeof(Resources), Row = 2, Position = 1,
            DefaultValue = -10d)]
        public double MinY
        {
            get
            {
                return minY();
            }

            set
            {
                minY = () => value;
            }
        }

        [RangeDoubleValidationRule(-1e12, 1e12, ErrorMessageKey = "ErrorMaxYInvalidRange", EqualsMaximumIsValid = false, EqualsMinimumIsValid = false)]
        [SpatialSettingProperty.Attribute("DbSettingsMaxY", typeof(Resources), Row = 2, Position = 2,
            DefaultValue = 1e6)]
        public double MaxY
        {
            get
            {
                return maxY();
            }

            set
            {
                maxY = () => value;
            }
        }

        /// <summary>
        /// DisabledDimension = 2 marks this setting as disabled when the document has two
        /// dimensions.
        /// </summary>
        [RangeDoubleValidationRule(-1e12, 1e12, ErrorMessageKey = "ErrorMinZInvalidRange", EqualsMaximumIsValid = false, EqualsMinimumIsValid = false)]
        [SpatialSettingProperty.Attribute("DbSettingsMinZ", typeof(Resources), Row = 3, Position = 1, DisabledDimension = 2,
            DefaultValue = -10d)]
        public double MinZ
        {
            get
            {
                return minZ();
            }

            set
            {
                minZ = () => value;
            }
        }

        [RangeDoubleValidationRule(-1e12, 1e12, ErrorMessageKey = "ErrorMaxZInvalidRange", EqualsMaximumIsValid = false, EqualsMinimumIsValid = false)]
        [SpatialSettingProperty.Attribute("DbSettingsMaxZ", typeof(Resources), Row = 3, Position = 2, DisabledDimension = 2,
            DefaultValue = 10000d)]
        public double MaxZ
        {
            get
            {
                return maxZ();
            }

            set
            {
                maxZ = () => value;
            }
        }

        internal CoordinateSystemDetails CoordinateSystemDetails
        {
            get
            {
                // Computed on first read only; e.g. with no coordinate system the delegate returns
                // null, the flag becomes true, and later reads return null without calling it
                // again.
                if (!coordinateSystemDetailsAreCached)
                {
                    cachedCoordinateSystemDetails = coordinateSystemDetails();
                    coordinateSystemDetailsAreCached = true;
                }
                return cachedCoordinateSystemDetails;
            }

            set
            {
                // Writes base.CoordinateSystem directly, skipping the override that would clear
                // the cache, and then stores the given details as the cache; null clears both.
                base.CoordinateSystem = value == null ? null : value.CoordinateSystem;
                cachedCoordinateSystemDetails = value;
                coordinateSystemDetailsAreCached = true;
            }
        }

        [Obfuscation(Exclude = true)]
        [UsedImplicitly]
        static private void Validate(object sender, CustomValidationEventArgs e)
        {
            // A target that is not an OracleSpatialSettings raises ArgumentNullException named
            // "e.TargetValue".
            var oracleSpatialSetting = e.TargetValue as OracleSpatialSettings;
            if (oracleSpatialSetting == null)
            {
                throw new ArgumentNullException("e.TargetValue");
            }
            // Checks stop at the first failure, and equal bounds fail: MinX 5 with MaxX 5 is
            // rejected; the message names the maximum first, then the minimum.
            if (oracleSpatialSetting.MinX >= oracleSpatialSetting.MaxX)
            {
                e.ErrorMessage = 
                    string.Format(
                        Resources.ErrorSettingMustBeBiggerThanAnother,
                        Resources.DbSettingsMaxX,
                        Resources.DbSettingsMinX);
                e.IsValid = false;
                return;
            }
            if (oracleSpatialSetting.MinY >= oracleSpatialSetting.MaxY)
            {
                e.ErrorMessage =
                    string.Format(
                        Resources.ErrorSettingMustBeBiggerThanAnother,
                        Resources.DbSettingsMaxY,
                        Resources.DbSettingsMinY);
                e.IsValid = false;
                return;
            }
            // Z is only checked when Dimension is 3, so with Dimension 2 a MinZ of 100 and MaxZ of
            // 0 still passes.
            if (oracleSpatialSetting.Dimension == 3 && oracleSpatialSetting.MinZ >= oracleSpatialSetting.MaxZ)
            {
                e.ErrorMessage =
                    string.Format(
                        Resources.ErrorSettingMustBeBiggerThanAnother,
                        Resources.DbSettingsMaxZ,
                        Resources.DbSettingsMinZ);
                e.IsValid = false;
                return;
            }
            
            // A passing check also resets any earlier message to empty.
            e.ErrorMessage = string.Empty;
            e.IsValid = true;
        }
    }
}
