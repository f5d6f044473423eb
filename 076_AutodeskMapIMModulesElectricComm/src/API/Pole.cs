using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;
using log4net;
using Autodesk.Map.IM.Data.DataValidation;
using System.Collections.Generic;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    /// <summary>
    /// Pole
    /// </summary>
    [FeatureItem("EL_POLE")]
    public class Pole : TransmissionFeatureItem, IPole
    {
        #region class members
        /// <summary>
        /// The logger.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(Pole));

        ///<summary>
        /// feature class name constant 
        /// </summary>
        public const string FEATURE_CLASS_NAME = "EL_POLE";

        ///<summary>
        /// CADASTRAL_INFO attribute constant
        /// </summary>
        public const string ATTRIBUTE_CADASTRAL_INFO = "CADASTRAL_INFO";

        ///<summary>
        /// FID_CONTACT_CONCESSIONAIRE attribute constant
        /// </summary>
        public const string ATTRIBUTE_FID_CONTACT_CONCESSIONAIRE = "FID_CONTACT_CONCESSIONAIRE";

        ///<summary>
        /// FID_CONTACT_INSTALLER attribute constant
        /// </summary>
        public const string ATTRIBUTE_FID_CONTACT_INSTALLER = "FID_CONTACT_INSTALLER";

        ///<summary>
        /// FID_CONTACT_MAINTENANCE attribute constant
        /// </summary>
        public const string ATTRIBUTE_FID_CONTACT_MAINTENANCE = "FID_CONTACT_MAINTENANCE";

        ///<summary>
        /// FID_CONTACT_OPERATOR attribute constant
        /// </summary>
        public const string ATTRIBUTE_FID_CONTACT_OPERATOR = "FID_CONTACT_OPERATOR";

        ///<summary>
        /// FID_CONTACT_OWNER attribute constant
        /// </summary>
        public const string ATTRIBUTE_FID_CONTACT_OWNER = "FID_CONTACT_OWNER";

        ///<summary>
        /// DATE_ACQUIRED attribute constant
        /// </summary>
        public const string ATTRIBUTE_DATE_ACQUIRED = "DATE_ACQUIRED";

        ///<summary>
        /// DATE_CREATION attribute constant
        /// </summary>
        public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";

        ///<summary>
        /// DATE_INSTALLATION attribute constant
        /// </summary>
        public const string ATTRIBUTE_DATE_INSTALLATION = "DATE_INSTALLATION";

        ///<summary>
        /// DATE_STARTUP attribute constant
        /// </summary>
        public const string ATTRIBUTE_DATE_STARTUP = "DATE_STARTUP";

        ///<summary>
        /// DIMENSION_1 attribute constant
        /// </summary>
        public const string ATTRIBUTE_DIMENSION_1 = "DIMENSION_1";

        ///<summary>
        /// DIMENSION_2 attribute constant
        /// </summary>
        public const string ATTRIBUTE_DIMENSION_2 = "DIMENSION_2";

        ///<summary>
        /// DIMENSION_3 attribute constant
        /// </summary>
        public const string ATTRIBUTE_DIMENSION_3 = "DIMENSION_3";

        ///<summary>
        /// ID_DISPOSITION_STATE attribute constant
        /// </summary>
        public const string ATTRIBUTE_ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";

        ///<summary>
        /// FID_MANUFACTURER attribute constant
        /// </summary>
        public const string ATTRIBUTE_FID_MANUFACTURER = "FID_MANUFACTURER";

        ///<summary>
        /// ID_MATERIAL attribute constant
        /// </summary>
        public const string ATTRIBUTE_ID_MATERIAL = "ID_MATERIAL";

        ///<summary>
        /// NAME_NUMBER attribute constant
        /// </summary>
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";

        ///<summary>
        /// NARRATIVE attribute constant
        /// </summary>
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";

        ///<summary>
        /// ID_POLE_TYPE attribute constant
        /// </summary>
        public const string ATTRIBUTE_ID_POLE_TYPE = "ID_POLE_TYPE";

        ///<summary>
        /// QUALITY attribute constant
        /// </summary>
        public const string ATTRIBUTE_QUALITY = "QUALITY";

        ///<summary>
        /// SERIAL_NUMBER attribute constant
        /// </summary>
        public const string ATTRIBUTE_SERIAL_NUMBER = "SERIAL_NUMBER";

        ///<summary>
        /// USER_FLAG attribute constant
        /// </summary>
        public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";

        ///<summary>
        /// VALUE attribute constant
        /// </summary>
        public const string ATTRIBUTE_VALUE = "VALUE";
        #endregion

        #region class functions

        /// <summary>
        ///  Checks whether the feature is valid for Pole.
        /// </summary>
        /// <param name="feature">a feature</param>
        /// <returns>true if valid for Pole, false otherwise</returns>
        public static bool IsValidFeature([CanBeNull] Feature feature)
        {
            // A feature passes only if it is first accepted as a structural node and then belongs
            // to the EL_POLE class; a null feature falls through to false here, assuming the base
            // check rejects null before any of its members are read below.
            if (StructuralNode.IsValidFeature(feature))
            {
                if (Log.IsDebugEnabled)
                {
                    // The FID and class are formatted only when debug logging is on, so the
                    // message is not built on every call in normal runs.
                    Log.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
                }

                // The class name is compared without regard to case or culture, so "el_pole" and
                // "EL_POLE" both match.
                return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name,
                    StringComparison.InvariantCultureIgnoreCase);
            }

            return false;
        }

        /// <summary>
        /// Adds a conductor to the pole.
        /// </summary>
        /// <param name="conductor">Conductor object</param>
        /// <param name="snappoint">Snappoint object</param>
        public override void AddConductor(IConductor conductor, Snappoint snappoint)
        {
            // A conductor with no geometry gets an empty line string, so the snap point vertex
            // below always has a line to be appended to.
            if (conductor.Geometry == null)
            {
                conductor.Geometry = new LineString();
            }

            // When the snap point has no geometry the conductor is still saved and linked to the
            // pole, just without a new vertex.
            Point snappointGeometry = snappoint.Geometry;
            if (snappointGeometry != null)
            {
                // The vertex goes on the end of the existing line, so each call extends the
                // conductor by one point; calling twice with the same snap point adds that point
                // twice.
                LineString geometry = conductor.Geometry;

                geometry.Add(new LinePoint(snappointGeometry.X, snappointGeometry.Y, snappointGeometry.Z));
                // The changed line is assigned back to the property so the change goes through the
                // setter rather than relying on the getter having returned a live reference.
                conductor.Geometry = geometry;
            }

            // The conductor must be stored before the link is built, because the link reads
            // conductor.FID below; a new conductor only has a database FID after Insert.
            if (!conductor.IsInDatabase())
            {
                conductor.Insert();
            }
            else
            {
                conductor.Update();
            }

            // One link record joins this pole and the conductor at the snap point's position
            // number; it is inserted before it is added to the cross section so it already has its
            // own FID there.
            PoleConductor poleConductor = FeatureItem.CreateNew<PoleConductor>(Connection,PoleConductor.FEATURE_CLASS_NAME);
            poleConductor.PositionNumber = snappoint.PositionNumber;
            poleConductor.PoleFID = FID;
            poleConductor.ConductorFID = conductor.FID;
            poleConductor.Insert();

            // The link is registered with this pole's cross section last, after both the conductor
            // and the link exist in the database.
            GetCrossSection().AddConductor(poleConductor);
        }
        #endregion


        #region constructors
        /// <summary>
        /// Initializes a new instance of the Pole class from an existing data feature.
        /// </summary>
        /// <param name="feature">The exisiting data feature</param>
        public Pole([NotNull] Feature feature)
            : base(feature)
        {
        }

        #endregion

        #region public properties

        /// <summary>
        /// Gets or sets the manufacturer FID attribute value.
        /// </summary>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MANUFACTURER)]
        public long? ManufacturerFID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MANUFACTURER);
                // A database null reads back as null rather than as zero, so "not set" stays
                // distinct from an FID of 0.
                if (attribute.IsDBNull)
                {
                    return null;
                }

                return attribute.ValueLong;

            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MANUFACTURER);
                // Assigning null to the property writes a database null to the attribute.
                if (value != null)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the material ID attribute value.
        /// </summary>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_MATERIAL)]
        public long? MaterialID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
                // A database null maps to null, the same as for the manufacturer FID.
                if (attribute.IsDBNull)
                {
                    return null;
                }

                return attribute.ValueLong;

            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
                if (value != null)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the Pole-Type ID attribute value.
        /// </summary>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_POLE_TYPE)]
        public long? PoleTypeID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_POLE_TYPE);
                // A database null maps to null, the same as for the other ID attributes.
                if (attribute.IsDBNull)
                {
                    return null;
                }

                return attribute.ValueLong;

            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_POLE_TYPE);
                if (value != null)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value attribute value..
        /// </summary>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_VALUE)]
        [NotNull]
        public string Value
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_VALUE);
                // The getter never returns null: a database null reads back as an empty string.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;

            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_VALUE);
                // Null and empty input both store an empty string, never a database null, so the
                // getter gives "" in either case.
                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = string.Empty;
                }
            }
        }

        #endregion

        /// <summary>
        /// find the number of Cross Sections for specific Pole.
        /// </summary>
        /// <returns>number of Cross Sections</returns>
        public long GetCrossSectionsCount()
        {
            // The count is taken on EL_CS_ORIGIN records whose FID_POLE equals this pole's FID;
            // for FID 42 the filter is "FID_POLE" = 42.
            FeatureClass crossSectionFeatureClass = Connection.FeatureClasses.Get("EL_CS_ORIGIN");

            // build the filter to get the cross sections related to this pole
            string spatialFilter = string.Format("\"{0}\" = {1}", "FID_POLE",
                FID);

            return crossSectionFeatureClass.GetFeatureCount(spatialFilter);
        }

        /// <summary>
        /// Gets the Cross Sections List based on specific Pole.
        /// </summary>
        /// <returns> Collection of Cross Sections List.</returns>
        [NotNull]
        public FeatureItemCollection<CrossSection> GetCrossSections()
        {
            // The same EL_CS_ORIGIN / FID_POLE relation as the count above; expiration watching is
            // turned off on the returned collection.
            FeatureItemCollection<CrossSection> csList = FeatureItem.Get<CrossSection, CrossSection, FeatureItemCollection<CrossSection>>(Connection,
                "EL_CS_ORIGIN", "FID_POLE", FID);
            csList.WatchExpiration = false;
            return csList;
        }

        /// <summary>
        /// find the number of pole conductors for specific Pole.
        /// </summary>
        /// <returns>number of pole conductors</returns>
        public long GetPoleConductorsCount()
        {
            // The count is taken on link records whose pole attribute equals this FID, so a
            // conductor that has two links to this pole counts twice.
            FeatureClass crossSectionFeatureClass = Connection.FeatureClasses.Get(PoleConductor.FEATURE_CLASS_NAME);

            // build the filter to get the pole conductors related to this pole
            string spatialFilter = string.Format("\"{0}\" = {1}", PoleConductor.ATTRIBUTE_FID_POLE, FID);

            return crossSectionFeatureClass.GetFeatureCount(spatialFilter);
        }

        /// <summary>
        /// Gets the Pole Conductors List based on specific Pole.
        /// </summary>
        /// <returns> Collection of Pole Conductors List.</returns>
        [NotNull]
        public FeatureItemCollection<PoleConductor> GetPoleConductors()
        {
            // Lists the link records for this pole through the same relation the count uses;
            // expiration watching is off on the returned list.
            FeatureItemCollection<PoleConductor> csList = FeatureItem.Get<PoleConductor, PoleConductor, FeatureItemCollection<PoleConductor>>(Connection,
                PoleConductor.FEATURE_CLASS_NAME, PoleConductor.ATTRIBUTE_FID_POLE, FID);
            csList.WatchExpiration = false;
            return csList;
        }

        ///<inheritdoc cref="FeatureItem.IsValidFeatureClass"/>
        protected override bool IsValidFeatureClass([CanBeNull] FeatureClass featureClass)
        {
            // A null class is reported as invalid instead of throwing.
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

        #region CreateNew

        /// <summary>
        /// Creates a Pole instance in memory.
        /// </summary>
        /// <param name="connection">The database connection.</param>
        /// <returns>a Pole instance</returns>
        [NotNull]
        public static Pole CreateNew([NotNull] TBConnection connection)
        {
            // The feature is created in memory only; it is stored when Insert is called on the
            // result.
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            FeatureClass poleFeatureClass = connection.FeatureClasses.Get(FEATURE_CLASS_NAME);
            Feature poleFeature = poleFeatureClass.CreateFeature();
            return new Pole(poleFeature);
        }
        #endregion

        #region Get

        /// <summary>
        /// Gets a Pole instance from the database.
        /// </summary>
        /// <param name="connection">The Geotype connection to database.</param>
        /// <param name="fid">The feature ID (FID).</param>
        /// <returns>a Pole instance, or null when not found</returns>
        [CanBeNull]
        public static Pole Get([NotNull] TBConnection connection, long fid)
        {
            // A missing FID gives null rather than an exception; a null connection is not checked
            // here and fails on first use.
            FeatureClass poleFeatureClass = connection.FeatureClasses.Get(FEATURE_CLASS_NAME);
            Feature poleFeature = poleFeatureClass.GetFeature(fid);
            if (poleFeature == null)
            {
                return null;
            }

            return new Pole(poleFeature);
        }

        /// <summary>
        /// Gets a Pole collection from the database.
        /// </summary>
        /// <param name="connection">The Geotype connection to database.</param>
        /// <param name="fids">The feature ID's (FID).</param>
        /// <returns>a Pole collection</returns>
        [NotNull]
        public static GeometryFeatureItemCollection<Pole> Get([NotNull] TBConnection connection, [NotNull] long[] fids)
        {
            // The collection holds only the features found for the given FIDs.
            GeometryFeatureItemCollection<Pole> poleCollection = FeatureItem.Get<Pole, Pole, GeometryFeatureItemCollection<Pole>>(connection,
                FEATURE_CLASS_NAME, fids);
            return poleCollection;
        }
        #endregion
    }
}
