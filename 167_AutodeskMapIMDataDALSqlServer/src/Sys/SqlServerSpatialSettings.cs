namespace Autodesk.Map.IM.Data.DAL.SqlServer.Sys
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using JetBrains.Annotations;
    using Autodesk.Map.IM.Data.DAL.Sys;
    using Autodesk.Map.IM.Data.DAL.Sys.Common;
    using Autodesk.Map.IM.Data.DAL.SqlServer.Schema;
    using Autodesk.Map.IM.Data.DAL.SqlServer.Structure;
    using Autodesk.Map.IM.Data.Provider;
    using Autodesk.Map.IM.Data.Sys;
    using Autodesk.Map.IM.Exception;
    using Autodesk.Map.IM.Graphic;
    using Autodesk.Map.IM.Tools;
    using Autodesk.Map.IM.Tools.DataValidation;
    using Autodesk.Map.IM.Tools.Delegates;
    using SpatialSettingProperty = Autodesk.Map.IM.Data.DAL.Sys.SpatialSettingProperty;
    using Resources = Autodesk.Map.IM.Data.DAL.SqlServer.Properties.Resources;

    /// <summary>
    /// Spatial settings based on MSSQL.
    /// </summary>
    [CustomLayerValidationRuleAttribute("Autodesk.Map.IM.Data.DAL.SqlServer.Sys.SqlServerSpatialSettings, Autodesk.Map.IM.Data.DAL.SqlServer", "Validate")]
    public class SqlServerSpatialSettings : CommonSpatialSettings
    {
        /// <summary>
        /// The no spatial settings found
        /// </summary>
        private bool noSpatialSettingsFound;

        #region NonPublic Fields

        /// <summary>
        /// The spatial tolerance
        /// </summary>
        private Func<double> spatialTolerance;

        /// <summary>
        /// The minimum x
        /// </summary>
        private Func<double> minX;

        /// <summary>
        /// The maximum x
        /// </summary>
        private Func<double> maxX;

        /// <summary>
        /// The minimum Y
        /// </summary>
        private Func<double> minY;

        /// <summary>
        /// The maximum Y
        /// </summary>
        private Func<double> maxY;

        /// <summary>
        /// Whether to use geography.
        /// </summary>
        private bool? useGeography;

        #endregion NonPublic Fields

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="SqlServerSpatialSettings" /> class.
        /// </summary>
        public SqlServerSpatialSettings()
        {
            spatialTolerance = () => 0.0005;
            minX = () => -10.0;
            maxX = () => 1000000.0;
            minY = () => -10.0;
            maxY = () => 1000000.0;
        }

        /// <summary>
        /// Initializes a new instance of the  <see cref="SqlServerSpatialSettings" /> class.
        /// </summary>
        /// <param name="tbConnection">The test tb connection to use.</param>
        public SqlServerSpatialSettings([NotNull] TBConnection tbConnection)
            : base(tbConnection)
        {
            if (tbConnection == null)
            {
                throw new ArgumentNullException("tbConnection");
            }

            // Each value is read from the connection lazily and cached, so the connection is
            // queried at most once per value and only when it is first needed.
            spatialTolerance = new Func<double>(() => tbConnection.DefaultSpatialTolerance).GetCached();
            minX = new Func<double>(() => tbConnection.DefaultMinX).GetCached();
            maxX = new Func<double>(() => tbConnection.DefaultMaxX).GetCached();
            minY = new Func<double>(() => tbConnection.DefaultMinY).GetCached();
            maxY = new Func<double>(() => tbConnection.DefaultMaxY).GetCached();
        }

        /// <summary>
        /// Initializes a new instance of the<see cref="SqlServerSpatialSettings" /> class.
        /// </summary>
        /// <param name="settingsToClone">The settings to clone.</param>
        [BlameCallerForException(typeof(ArgumentNullException))]
        protected SqlServerSpatialSettings([NotNull] SqlServerSpatialSettings settingsToClone)
            : base(settingsToClone)
        {
            // The getter delegates are shared with the source, not called, so a clone of unread
            // connection-backed settings still defers the read. Setting a value replaces the
            // delegate, so later changes do not affect the other instance.
            this.noSpatialSettingsFound = settingsToClone.noSpatialSettingsFound;
            this.spatialTolerance = settingsToClone.spatialTolerance;
            this.minX = settingsToClone.minX;
            this.maxX = settingsToClone.maxX;
            this.minY = settingsToClone.minY;
            this.maxY = settingsToClone.maxY;
            this.useGeography = settingsToClone.useGeography;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether to use geography.
        /// </summary>
        /// <value><c>true</c> if to use geography; otherwise, <c>false</c>.</value>
        public bool UseGeography
        {
            get
            {
                // The result is computed once and cached. Changing CoordinateSystem afterwards
                // does not change UseGeography on this instance, but a clone copies the cached
                // value.
                if (!useGeography.HasValue)
                {
                    var carthesian = true;

                    // No coordinate system counts as Cartesian, so geometry is used.
                    ICsDescription cs = CoordinateSystem;

                    if (cs != null)
                    {
                        string wkt = cs.Wkt;
                        carthesian = SqlServerDatabaseInfo.GetIsCarthesian(wkt);
                    }

                    useGeography = !carthesian;
                    return !carthesian;
                }

                return useGeography.Value;
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Returns the default value for a setting with the given name.
        /// </summary>
        /// <param name="attributeName">The attribute name in SpatialSettings.</param>
        /// <param name="defaultValues">If not null, returns the set of values of the setting which is considered default by the system.</param>
        /// <returns>The default value.</returns>
        public override object GetDefaultValue(string attributeName, out IList<object> defaultValues)
        {
            // Names are matched ignoring case. Unknown names return null, the same result as
            // COORDINATESYSTEM.
            switch (attributeName.ToUpperInvariant())
            {
                // can be null
                case "COORDINATESYSTEM":
                    defaultValues = null;
                    return null;

                case "SPATIALTOLERANCE":
                    defaultValues = null;
                    // Keep these values in step with the constructor defaults, the fallbacks in
                    // SetValueFromTbInfo, and the DefaultValue arguments on the properties.
                    return 0.0005;
                case "MINX":
                    defaultValues = null;
                    return -10.0;
                case "MAXX":
                    defaultValues = null;
                    return 1000000.0;
                case "MINY":
                    defaultValues = null;
                    return -10.0;
                case "MAXY":
                    defaultValues = null;
                    return 1000000.0;
                case "DIMENSIONS":
                    defaultValues = null;
                    return 2;
                default:
                    defaultValues = null;
                    return null;
            }
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>Returns the cloned instance.</returns>
        public override object Clone()
        {
            return new SqlServerSpatialSettings(this);
        }

        #endregion

        #region NonPublic Properties

        /// <summary>
        /// Gets or sets the no spatial settings found.
        /// </summary>
        /// <value>The no spatial settings found.</value>
        internal bool NoSpatialSettingsFound
        {
            get
            {
                return this.noSpatialSettingsFound;
            }

            set
            {
                this.noSpatialSettingsFound = value;
            }
        }

        /// <summary>
        /// Gets or sets the spatial tolerance.
        /// </summary>
        /// <value>The spatial tolerance.</value>
        [RangeDoubleValidationRuleAttribute(0, 1.0E12, EqualsMaximumIsValid = false, ErrorMessageKey = "ErrorToleranceInvalidRange")]
        [SpatialSettingProperty.Attribute("DbSettingsSpatialTolerance", typeof(Resources),
            Row = 0, Position = 1, DefaultValue = 0.0005)]
        public double SpatialTolerance
        {
            get
            {
                return spatialTolerance();
            }

            set
            {
                spatialTolerance = () => value;
            }
        }

        /// <summary>
        /// Gets or sets the minimum x.
        /// </summary>
        /// <value>The minimum x.</value>
        [RangeDoubleValidationRuleAttribute(-1e12, 1.0E12, EqualsMinimumIsValid = false, EqualsMaximumIsValid = false, ErrorMessageKey = "ErrorMinXInvalidRange")]
        [SpatialSettingProperty.Attribute("DbSettingsMinX", typeof(Resources), Row = 1, Position = 1, DefaultValue = -10.0)]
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

        /// <summary>
        /// Gets or sets the maximum x.
        /// </summary>
        /// <value>The maximum x.</value>
        [RangeDoubleValidationRuleAttribute(-1e12, 1.0E12, EqualsMinimumIsValid = false, EqualsMaximumIsValid = false, ErrorMessageKey = "ErrorMaxXInvalidRange")]
        [SpatialSettingProperty.Attribute("DbSettingsMaxX", typeof(Resources), Row = 1, Position = 2, DefaultValue = 1000000.0)]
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

        /// <summary>
        /// Gets or sets the minimum Y.
        /// </summary>
        /// <value>The minimum Y.</value>
        [RangeDoubleValidationRuleAttribute(-1e12, 1.0E12, EqualsMinimumIsValid = false, EqualsMaximumIsValid = false, ErrorMessageKey = "ErrorMinYInvalidRange")]
        [SpatialSettingProperty.Attribute("DbSettingsMinY", typeof(Resources), Row = 2, Position = 1, DefaultValue = -10.0)]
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

        /// <summary>
        /// Gets or sets the maximum Y.
        /// </summary>
        /// <value>The maximum Y.</value>
        [RangeDoubleValidationRuleAttribute(-1e12, 1.0E12, EqualsMinimumIsValid = false, EqualsMaximumIsValid = false, ErrorMessageKey = "ErrorMaxYInvalidRange")]
        [SpatialSettingProperty.Attribute("DbSettingsMaxY", typeof(Resources), Row = 2, Position = 2, DefaultValue = 1000000.0)]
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

        #endregion

        #region NonPublic Methods

        /// <summary>
        /// Validates the specified sender.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="CustomValidationEventArgs"/> instance containing the event data.</param>
        [UsedImplicitly]
        [Obfuscation(Exclude = true)]
        private static void Validate(object sender, CustomValidationEventArgs e)
        {
            var spatialSettings = e.TargetValue as SqlServerSpatialSettings;

            if (spatialSettings == null)
            {
                throw new ArgumentNullException("e.TargetValue");
            }

            // Checks run in order and only the first failure is reported. Equal minimum and
            // maximum count as invalid, e.g. MinX = MaxX = 0 fails.
            if (spatialSettings.MinX >= spatialSettings.MaxX)
            {
                e.ErrorMessage = string.Format(Resources.ErrorSettingMustBeBiggerThanAnother, Resources.DbSettingsMaxX, Resources.DbSettingsMinX);
                e.IsValid = false;
            }
            else if (spatialSettings.MinY >= spatialSettings.MaxY)
            {
                e.ErrorMessage = string.Format(Resources.ErrorSettingMustBeBiggerThanAnother, Resources.DbSettingsMaxY, Resources.DbSettingsMinY);
                e.IsValid = false;
            }
            else if (spatialSettings.Dimension == 3)
            {
                e.ErrorMessage = Resources.Error3DNotSupported;
                e.IsValid = false;
            }
            else
            {
                e.ErrorMessage = string.Empty;
                e.IsValid = true;
            }
        }

        #endregion NonPublic Methods
    }
}
