using System;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Common.Properties;
using Autodesk.Map.IM.Settings;

using JetBrains.Annotations;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
	/// <summary>
	/// Describes a tower for transmission networks
	/// </summary>
	[FeatureItem(FEATURE_CLASS_NAME)]
	public class Tower : TransmissionFeatureItem, ITower
	{
		#region constants
		private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof (Tower));
        /// <summary>
        /// Represents the name for EL_TOWER feature class.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "EL_TOWER";
        /// <summary>
        /// Represents the name for CADASTRAL_INFO
        /// </summary>
        public const string ATTRIBUTE_CADASTRAL_INFO = "CADASTRAL_INFO";
        /// <summary>
        /// Represents the name for FID_CONTACT_CONCESSIONAIRE
        /// </summary>
        public const string ATTRIBUTE_FID_CONTACT_CONCESSIONAIRE = "FID_CONTACT_CONCESSIONAIRE";
        /// <summary>
        /// Represents the name for FID_CONTACT_INSTALLER
        /// </summary>
        public const string ATTRIBUTE_FID_CONTACT_INSTALLER = "FID_CONTACT_INSTALLER";
        /// <summary>
        /// Represents the name for FID_CONTACT_MAINTENANCE
        /// </summary>
        public const string ATTRIBUTE_FID_CONTACT_MAINTENANCE = "FID_CONTACT_MAINTENANCE";
        /// <summary>
        /// Represents the name for FID_CONTACT_OPERATOR
        /// </summary>
        public const string ATTRIBUTE_FID_CONTACT_OPERATOR = "FID_CONTACT_OPERATOR";
        /// <summary>
        /// Represents the name for FID_CONTACT_OWNER
        /// </summary>
        public const string ATTRIBUTE_FID_CONTACT_OWNER = "FID_CONTACT_OWNER";
        /// <summary>
        /// Represents the name for DATE_ACQUIRED
        /// </summary>
        public const string ATTRIBUTE_DATE_ACQUIRED = "DATE_ACQUIRED";
        /// <summary>
        /// Represents the name for DATE_CREATION
        /// </summary>
        public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";
        /// <summary>
        /// Represents the name for DATE_INSTALLATION
        /// </summary>
        public const string ATTRIBUTE_DATE_INSTALLATION = "DATE_INSTALLATION";
        /// <summary>
        /// Represents the name for DATE_STARTUP
        /// </summary>
        public const string ATTRIBUTE_DATE_STARTUP = "DATE_STARTUP";
        /// <summary>
        /// Represents the name for DIMENSION_1
        /// </summary>
        public const string ATTRIBUTE_DIMENSION_1 = "DIMENSION_1";
        /// <summary>
        /// Represents the name for DIMENSION_2
        /// </summary>
        public const string ATTRIBUTE_DIMENSION_2 = "DIMENSION_2";
        /// <summary>
        /// Represents the name for DIMENSION_3
        /// </summary>
        public const string ATTRIBUTE_DIMENSION_3 = "DIMENSION_3";
        /// <summary>
        /// Represents the name for ID_DISPOSITION_STATE
        /// </summary>
        public const string ATTRIBUTE_ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
        /// <summary>
        /// Represents the name for FID_MANUFACTURER
        /// </summary>
        public const string ATTRIBUTE_FID_MANUFACTURER = "FID_MANUFACTURER";
        /// <summary>
        /// Represents the name for ID_MATERIAL
        /// </summary>
        public const string ATTRIBUTE_ID_MATERIAL = "ID_MATERIAL";
        /// <summary>
        /// Represents the name for NAME_NUMBER
        /// </summary>
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
        /// <summary>
        /// Represents the name for NARRATIVE
        /// </summary>
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
        /// <summary>
        /// Represents the name for QUALITY
        /// </summary>
        public const string ATTRIBUTE_QUALITY = "QUALITY";
        /// <summary>
        /// Represents the name for SERIAL_NUMBER
        /// </summary>
        public const string ATTRIBUTE_SERIAL_NUMBER = "SERIAL_NUMBER";
        /// <summary>
        /// Represents the name for ID_TOWER_TYPE
        /// </summary>
        public const string ATTRIBUTE_ID_TOWER_TYPE = "ID_TOWER_TYPE";
        /// <summary>
        /// Represents the name for USER_FLAG
        /// </summary>
        public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";
        /// <summary>
        /// Represents the name for VALUE
        /// </summary>
        public const string ATTRIBUTE_VALUE = "VALUE";

        #endregion

		#region Static Methods

		/// <summary>
		/// Checks whether the specified feature represents a valid Tower.
		/// </summary>
		/// <param name="feature">The feature to check, can be null.</param>
        /// <returns>
        /// True if the specified feature is a Tower, otherwise false.
        /// </returns>
        public static bool IsValidFeature([CanBeNull] Autodesk.Map.IM.Data.Feature feature)
        {
            // A tower must first pass the structural node check, which also rules out a null
            // feature before FID and FeatureClass are read below.
            if (StructuralNode.IsValidFeature(feature))
            {
                if (Log.IsDebugEnabled)
                {

                    Log.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
                }

                // The class name comparison ignores case, so "el_tower" also matches.
                return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.InvariantCultureIgnoreCase);
			}

			return false;
		}

        /// <summary>
        /// Create a new instance of a tower
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns>
        /// A new tower instance
        /// </returns>
        /// <exception cref="System.ArgumentNullException">connection</exception>
        [NotNull]
		public static Tower CreateNew([NotNull] TBConnection connection)
		{
			if (connection == null)
			{
				throw new ArgumentNullException("connection");
			}

			FeatureClass featureClass = connection.FeatureClasses.Get(FEATURE_CLASS_NAME);
			// The feature is created but not inserted; the caller must insert it.
			Feature feature = featureClass.CreateFeature();
			return new Tower(feature);
		}

        /// <summary>
        /// Returns a tower by the specified feature id
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="fid">The feature id.</param>
        /// <returns>
        /// A instance of a tower or null
        /// </returns>
        [CanBeNull]
		public static Tower Get([NotNull] TBConnection connection, long fid)
		{
			FeatureClass featureClass = connection.FeatureClasses.Get(FEATURE_CLASS_NAME);
			Feature feature = featureClass.GetFeature(fid);
			// An unknown fid gives null rather than an exception.
			if (feature == null)
			{
				return null;
			}

			return new Tower(feature);
		}

        /// <summary>
        /// Return the towers with the specified feature ids
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="fids">The feature ids.</param>
        /// <returns>
        /// A collection of towers
        /// </returns>
        [NotNull]
		public static GeometryFeatureItemCollection<Tower> Get([NotNull] TBConnection connection, [NotNull] long[] fids)
		{
			return Get<Tower,Tower,GeometryFeatureItemCollection<Tower>>(connection, FEATURE_CLASS_NAME, fids);
		}

		#endregion

		#region constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="Tower"/> class
		/// </summary>
        /// <param name="feature">The feature.</param>
        /// <exception cref="System.ArgumentNullException">feature</exception>
        public Tower([NotNull] Autodesk.Map.IM.Data.Feature feature)
            : base(feature)
        {
        }

		#endregion

		#region Overrides

		/// <summary>
		/// Checks whether the specified feature class is a Tower.
		/// </summary>
		/// <param name="featureClass">The feature class to check, can be null.</param>
		/// <returns>True when the specified feature class is a Tower, otherwise false.</returns>
        protected override bool IsValidFeatureClass([CanBeNull] FeatureClass featureClass)
		{
			// A null feature class is rejected rather than throwing.
			if (featureClass == null)
			{
				Log.Debug("argument is null");
				return false;
			}

			if (Log.IsDebugEnabled)
			{
				Log.DebugFormat("Validate FeatureClass {0}", featureClass.Name);
			}

			return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.InvariantCultureIgnoreCase);
		}

        /// <summary>
        /// Adds the conductor.
        /// </summary>
        /// <param name="conductor">The conductor.</param>
        /// <param name="snappoint">The snappoint.</param>
        public override void AddConductor(IConductor conductor, Snappoint snappoint)
		{
			// There are currently no transmission networks in which snappoints and conductors can overlap.
			// To avoid validation errors add the first conductor point.
			if (conductor.Geometry == null)
			{
				// A conductor without geometry gets an empty line string so the snap point can be
				// appended as its first vertex.
				conductor.Geometry = new LineString();
			}

			Point point = snappoint.Geometry;
			if (point != null)
			{
				LineString lineString = conductor.Geometry;
				// The snap point is appended to the end of the line, so calling this on a
				// conductor that already has points extends it from its last vertex.
				lineString.Add(new LinePoint(point.X, point.Y, point.Z));
				conductor.Geometry = lineString;
			}

			// The conductor is saved before the relation is built, because the relation needs its
			// FID; a new conductor has its FID assigned on insert.
			if (!conductor.IsInDatabase())
			{
				conductor.Insert();
			}
			else
			{
				conductor.Update();
			}

			// Create relation
            TowerConductor towerConductor = CreateNew<TowerConductor>(Connection, "EL_TOWER_CONDUCTOR");
			// The relation copies the snap point's position number, tying the conductor to that
			// slot of the tower's cross section.
			towerConductor.PositionNumber = snappoint.PositionNumber;
			towerConductor.TowerFID = this.FID;
			towerConductor.ConductorFID = conductor.FID;
			towerConductor.Insert();

			// Update cross section
            GetCrossSection().AddConductor(towerConductor);

        }

        #endregion

        #region Accessors
        /// <summary>
        /// Gets or sets the manufacturerFID.
        /// </summary>
        /// <value>
        /// The manufacturerFID.
        /// </value>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MANUFACTURER)]
        public long? ManufacturerFID
        {
            get
            {
                Attribute att = Feature.Attributes.Get(ATTRIBUTE_FID_MANUFACTURER);
                if (att.IsDBNull)
                {
                    return null;
                }

                return att.ValueLong;
            }
            set
            {
                Attribute att = Feature.Attributes.Get(ATTRIBUTE_FID_MANUFACTURER);
                // Setting null writes a database null, which the getter reads back as null.
                if (value != null)
                {
                    att.Value = value.Value;
                }
                else
                {
                    att.Value = null;
                }
            }
        }
        /// <summary>
        /// Gets or sets the MaterialID.
        /// </summary>
        /// <value>
        /// The MaterialID.
        /// </value>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_MATERIAL)]
        public long? MaterialID
        {
            get
            {
                Attribute att = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
                if (att.IsDBNull)
                {
                    return null;
                }

                return att.ValueLong;
            }
            set
            {
                Attribute att = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
                if (value != null)
                {
                    att.Value = value.Value;
                }
                else
                {
                    att.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the towertype.
        /// </summary>
        /// <value>
        /// The towertype.
        /// </value>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_TOWER_TYPE)]
        public long? TowerTypeID
        {
            get
            {
                Attribute att = Feature.Attributes.Get(ATTRIBUTE_ID_TOWER_TYPE);
                if (att.IsDBNull)
                {
                    return null;
                }

                return att.ValueLong;
            }
            set
            {
                Attribute att = Feature.Attributes.Get(ATTRIBUTE_ID_TOWER_TYPE);
                if (value != null)
                {
                    att.Value = value.Value;
                }
                else
                {
                    att.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_VALUE)]
        [NotNull]
        public string Value
        {
            get
            {
                Attribute att = Feature.Attributes.Get(ATTRIBUTE_VALUE);
                if (att.IsDBNull)
                {
                    return string.Empty;
                }

                return att.ValueString;
            }
            set
            {
                Attribute att = Feature.Attributes.Get(ATTRIBUTE_VALUE);
                // A null or empty value is stored as an empty string rather than a database null,
                // matching the getter that returns an empty string for null.
                if (!string.IsNullOrEmpty(value))
                {
                    att.Value = value;
                }
                else
                {
                    att.Value = string.Empty;
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Gets the cross sections count.
        /// </summary>
        /// <returns></returns>
        public long GetCrossSectionsCount()
        {
            // Cross sections are counted as origin features whose FID_TOWER equals this tower's
            // FID.
            return Connection.FeatureClasses.Get("EL_CS_ORIGIN").GetFeatureCount(string.Format("\"{0}\" = {1}", "FID_TOWER", FID));
        }

        /// <summary>
        /// Gets the cross sections.
        /// </summary>
        /// <returns></returns>
        [NotNull]
        public FeatureItemCollection<CrossSection> GetCrossSections()
        {
            FeatureItemCollection<CrossSection> coll = Get<CrossSection, CrossSection, FeatureItemCollection<CrossSection>>(Connection, "EL_CS_ORIGIN",
                             "FID_TOWER", FID);

            // Expiration watching is turned off on the returned collection, so it is not updated
            // by later changes to the underlying features.
            coll.WatchExpiration = false;

            return coll;
        }

        /// <summary>
        /// Get the TowerConductors Count
        /// </summary>
        /// <returns></returns>
        public long GetTowerConductorsCount()
        {
            // Counts the relation rows from EL_TOWER_CONDUCTOR for this tower, one per attached
            // conductor position.
            return Connection.FeatureClasses.Get("EL_TOWER_CONDUCTOR").GetFeatureCount(string.Format("\"{0}\" = {1}", "FID_TOWER", FID));
        }

        /// <summary>
        /// Get the TowerConductors
        /// </summary>
        /// <returns></returns>
        [NotNull]
        public FeatureItemCollection<TowerConductor> GetTowerConductors()
        {
            FeatureItemCollection<TowerConductor> coll = Get<TowerConductor, TowerConductor, FeatureItemCollection<TowerConductor>>(Connection, "EL_TOWER_CONDUCTOR",
                             "FID_TOWER", FID);

            // Expiration watching is off here as well, so the collection reflects the state at the
            // time of the query.
            coll.WatchExpiration = false;

            return coll;
        }
        #endregion
    }
}
