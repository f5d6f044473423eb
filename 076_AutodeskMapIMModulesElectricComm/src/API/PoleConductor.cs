using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Services;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;
using log4net;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    /// <summary>
    /// Pole conductor
    /// </summary>
    [FeatureItem("EL_POLE_CONDUCTOR")]
    public class PoleConductor : FeatureItem
    {
        #region class members
        /// <summary>
        /// The logger.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(PoleConductor));

        /// <summary>
        /// feature class name constant 
        /// </summary>
        public const string FEATURE_CLASS_NAME = "EL_POLE_CONDUCTOR";

        /// <summary>
        /// Created on first use by the FeatureItemFetcher property and reused after that.
        /// </summary>
        private IFeatureItemFetcher featureItemFetcher;

        ///<summary>
        /// FID_CONDUCTOR attribute constant
        /// </summary>
        public const string ATTRIBUTE_FID_CONDUCTOR = "FID_CONDUCTOR";

        ///<summary>
        /// DATE_CREATION attribute constant
        /// </summary>
        public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";

        ///<summary>
        /// FID_POLE attribute constant
        /// </summary>
        public const string ATTRIBUTE_FID_POLE = "FID_POLE";

        ///<summary>
        /// POSITION_NUMBER attribute constant
        /// </summary>
        public const string ATTRIBUTE_POSITION_NUMBER = "POSITION_NUMBER";


        #endregion

        #region constructors
        /// <summary>
        /// Initializes a new instance of the PoleConductor class from an existing data feature.
        /// </summary>
        /// <param name="feature">The exisiting data feature</param>
        public PoleConductor([NotNull] Feature feature)
            : base(feature)
        {
        }

        #endregion

        #region public properties
        /// <summary>
        /// Gets the FeatureItemFetcher for the ElectricFeatureFetcher key. 
        /// </summary>
        /// <value>IFeatureItemFetcher</value>
        [NotNull]
        public IFeatureItemFetcher FeatureItemFetcher
        {
            get
            {
                if (featureItemFetcher == null)
                {
                    // The fetcher is looked up once per instance under the
                    // "ElectricFeatureFetcher" key and cached, so later calls reuse the same
                    // instance.
                    featureItemFetcher = Autodesk.Map.IM.Modules.Common.API.FeatureItemFetcher.GetInstance(Connection, "ElectricFeatureFetcher", true);
                }

                return featureItemFetcher;
            }
        }

        /// <summary>
        /// Gets or sets the conductor FID attribute value.
        /// </summary>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CONDUCTOR)]
        public long? ConductorFID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONDUCTOR);
                // A database null maps to null so a link without a conductor can be told apart
                // from FID 0.
                if (attribute.IsDBNull)
                {
                    return null;
                }

                return attribute.ValueLong;

            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONDUCTOR);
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
        /// Gets or sets the date creation attribute value.
        /// </summary>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_CREATION)]
        public DateTime? DateCreation
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
                // A database null maps to null rather than to a default DateTime.
                if (attribute.IsDBNull)
                {
                    return null;
                }

                return attribute.ValueDateTime;

            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
                if (value != null)
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the pole FID attribute value.
        /// </summary>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_POLE)]
        public long? PoleFID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_POLE);
                // A database null maps to null, the same as for the conductor FID.
                if (attribute.IsDBNull)
                {
                    return null;
                }

                return attribute.ValueLong;

            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_POLE);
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
        /// Gets or sets the position number ID attribute value.
        /// </summary>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_POSITION_NUMBER)]
        public long? PositionNumber
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_POSITION_NUMBER);
                // A database null maps to null; AddConductor copies the snap point's position
                // number into this value.
                if (attribute.IsDBNull)
                {
                    return null;
                }

                return attribute.ValueLong;

            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_POSITION_NUMBER);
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
        #endregion

        #region Conductor/Pole functions        
        /// <summary>
        /// gets the pole conductor object
        /// </summary>
        /// <returns>pole conductor object</returns>
        [CanBeNull]
        public IConductor GetConductor()
        {
            // With no conductor FID there is nothing to fetch, so null is returned without a
            // lookup.
            if (!ConductorFID.HasValue)
            {
                return null;
            }
            // The conductor is resolved through the shared fetcher, so the concrete type returned
            // depends on what the fetcher maps that FID to.
            return FeatureItemFetcher.GetFeatureItem<IConductor>(ConductorFID.Value);
        }

        /// <summary>
        /// gets the pole conductor object of caller
        /// </summary>
        /// <returns>pole object</returns>
        [CanBeNull]
        public IPole GetPole()
        {
            // With no pole FID, null is returned without a lookup.
            if (!PoleFID.HasValue)
            {
                return null;
            }
            return FeatureItemFetcher.GetFeatureItem<IPole>(PoleFID.Value);
        }
        #endregion

        #region get cs_conductor functions

        /// <summary>
        /// Gets the CS Conductors List based on this pole conductor.
        /// </summary>
        /// <returns> Collection of CSConductors List.</returns>
        [NotNull]
        public FeatureItemCollection<CrossSectionConductor> GetCsConductorList()
        {
            // Lists the EL_CS_CONDUCTOR records whose FID_POLE_CONDUCTOR equals this link's FID.
            FeatureItemCollection<CrossSectionConductor> csList = FeatureItem.Get<CrossSectionConductor,FeatureItemCollection<CrossSectionConductor>>(Connection,
                "EL_CS_CONDUCTOR", "FID_POLE_CONDUCTOR", FID);
            return csList;
        }

        /// <summary>
        /// returns the number of CS Conductors for this pole conductor.
        /// </summary>
        /// <returns> conductors count.</returns>
        public long GetCsConductorListCount()
        {
            // Counts the same records the list above returns; for FID 7 the filter is
            // "FID_POLE_CONDUCTOR" = 7.
            FeatureClass estFeatureClass = Connection.FeatureClasses.Get("EL_CS_CONDUCTOR");

            // build the filter to get the number of CS conductors for this pole conductor
            string spatialFilter = string.Format("\"{0}\" = {1}",
                "FID_POLE_CONDUCTOR", FID);

            return estFeatureClass.GetFeatureCount(spatialFilter);
        }
        #endregion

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

        /// <summary>
        /// Checks whether the feature is valid for PoleConductor.
        /// </summary>
        /// <param name="feature">a feature</param>
        /// <returns>true if valid for PoleConductor, false otherwise</returns>
        public static bool IsValidFeature([CanBeNull] Feature feature)
        {
            // Unlike Pole.IsValidFeature, only the class name is checked here, with no structural
            // node check first.
            if (feature == null)
            {
                Log.Debug("argument is null");
                return false;
            }

            if (Log.IsDebugEnabled)
            {
                Log.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            }

            // The class name is compared without regard to case or culture.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        #region CreateNew

        /// <summary>
        /// Creates a PoleConductor instance in memory.
        /// </summary>
        /// <param name="connection">The database connection.</param>
        /// <returns>a PoleConductor instance</returns>
        [NotNull]
        public static PoleConductor CreateNew([NotNull] TBConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            // The feature exists only in memory until Insert is called on it.
            FeatureClass poleFeatureClass = connection.FeatureClasses.Get(FEATURE_CLASS_NAME);
            Feature poleFeature = poleFeatureClass.CreateFeature();

            return new PoleConductor(poleFeature);
        }
        #endregion

        #region Get

        /// <summary>
        /// Gets a PoleConductor instance from the database.
        /// </summary>
        /// <param name="connection">The Geotype connection to database.</param>
        /// <param name="fid">The feature ID (FID).</param>
        /// <returns>a PoleConductor instance, or null when not found</returns>
        [CanBeNull]
        public static PoleConductor Get([NotNull] TBConnection connection, long fid)
        {
            // This overload checks the connection for null, while the collection overload below
            // does not.
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            FeatureClass poleFeatureClass = connection.FeatureClasses.Get(FEATURE_CLASS_NAME);
            Feature poleFeature = poleFeatureClass.GetFeature(fid);
            // A missing FID gives null rather than an exception.
            if (poleFeature == null)
            {
                return null;
            }

            return new PoleConductor(poleFeature);
        }

        /// <summary>
        /// Gets a PoleConductor collection from the database.
        /// </summary>
        /// <param name="connection">The Geotype connection to database.</param>
        /// <param name="fids">The feature ID's (FID).</param>
        /// <returns>a PoleConductor collection</returns>
        [NotNull]
        public static FeatureItemCollection<PoleConductor> Get(
            [NotNull] TBConnection connection, [NotNull] long[] fids)
        {
            // The collection holds only the link records found for the given FIDs.
            FeatureItemCollection<PoleConductor> polecondCollection = FeatureItem.Get<PoleConductor, FeatureItemCollection<PoleConductor>>(connection,
                FEATURE_CLASS_NAME, fids);
            return polecondCollection;
        }
        #endregion
    }
}
