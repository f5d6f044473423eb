/*
 * Wraps one EL_TOWER_CONDUCTOR feature, a link record that holds the FIDs of a conductor and a
 * tower plus a position number and a creation date, each as a nullable attribute. GetConductor and
 * GetTower read those FIDs and resolve them through a fetcher that each instance creates on first
 * use and then reuses. GetCsConductorList and GetCsConductorListCount go the other way, finding
 * EL_CS_CONDUCTOR rows whose FID_TOWER_CONDUCTOR equals this feature's FID. Static CreateNew and
 * Get build wrappers from a connection, and both validity checks match the feature class name
 * without regard to case.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Common;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Templates;
using Autodesk.Map.IM.Templates.Data;
using log4net;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    /// <summary>
    /// Ties this wrapper to the feature class named by FEATURE_CLASS_NAME, the same name the
    /// factory methods and both validity checks use.
    /// </summary>
    [FeatureItem(FEATURE_CLASS_NAME)]
    public class TowerConductor : FeatureItem
    {
        public const string FEATURE_CLASS_NAME = "EL_TOWER_CONDUCTOR";

        private static readonly ILog Log = LogManager.GetLogger(typeof(TowerConductor));

        /// <summary>
        /// Stays null until the FeatureItemFetcher property is first read, and is reused by that
        /// property after that.
        /// </summary>
        private IFeatureItemFetcher? featureItemFetcher;

        public const string ATTRIBUTE_FID_CONDUCTOR = "FID_CONDUCTOR";

        public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";

        public const string ATTRIBUTE_POSITION_NUMBER = "POSITION_NUMBER";

        public const string ATTRIBUTE_FID_TOWER = "FID_TOWER";

        public TowerConductor(Feature feature) : base(feature)
        {
        }

        public IFeatureItemFetcher FeatureItemFetcher
        {
            get
            {
                if (featureItemFetcher == null)
                    featureItemFetcher = Autodesk.Map.IM.Modules.Common.API.FeatureItemFetcher.GetInstance(Connection, "ElectricFeatureFetcher", true);

                return featureItemFetcher;
            }
        }

        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CONDUCTOR)]
        public long? ConductorFID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONDUCTOR);
                // A database null becomes null rather than 0, so callers can tell an unset link
                // from FID 0. The other attribute getters follow the same pattern.
                if (attribute.IsDBNull)
                    return null;
                return attribute.ValueLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONDUCTOR);
                // A null value clears the attribute to a database null, which the getter then
                // reads back as null.
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_CREATION)]
        public DateTime? DateCreation
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
                if (attribute.IsDBNull)
                    return null;
                return attribute.ValueDateTime;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
                // Unlike the other setters, this one assigns the nullable itself. When it has a
                // value, C# boxes it as the contained DateTime.
                if (value.HasValue)
                    attribute.Value = value;
                else
                    attribute.Value = null;
            }
        }

        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_POSITION_NUMBER)]
        public long? PositionNumber
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_POSITION_NUMBER);
                if (attribute.IsDBNull)
                    return null;
                return attribute.ValueLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_POSITION_NUMBER);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_TOWER)]
        public long? TowerFID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_TOWER);
                if (attribute.IsDBNull)
                    return null;
                return attribute.ValueLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_TOWER);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        public IConductor? GetConductor()
        {
            // Returns null before touching FeatureItemFetcher, so an item with no conductor link
            // never creates a fetcher.
            if (!ConductorFID.HasValue)
                return null;

            return FeatureItemFetcher.GetFeatureItem<IConductor>(ConductorFID.Value);
        }
        
        public ITower? GetTower()
        {
            if (!TowerFID.HasValue)
                return null;

            return FeatureItemFetcher.GetFeatureItem<ITower>(TowerFID.Value);
        }

        /// <summary>
        /// Returns all CrossSectionConductor items for the TowerConductor object.
        /// </summary>
        public FeatureItemCollection<CrossSectionConductor> GetCsConductorList()
        {
            // Loads every EL_CS_CONDUCTOR item whose FID_TOWER_CONDUCTOR column holds this
            // feature's FID.
            var returnList = FeatureItem.Get<CrossSectionConductor, FeatureItemCollection<CrossSectionConductor>>
                (Connection, "EL_CS_CONDUCTOR", "FID_TOWER_CONDUCTOR", FID);

            return returnList;
        }

        public long GetCsConductorListCount()
        {
            var csConductorsFeatureClass = Connection.FeatureClasses.Get("EL_CS_CONDUCTOR");
            // Counts matching rows without loading them. For FID 42, the filter text is
            // "FID_TOWER_CONDUCTOR" = 42, with the column name in double quotes.
            return csConductorsFeatureClass.GetFeatureCount($"\"{"FID_TOWER_CONDUCTOR"}\" = {FID}");
        }

        /// <summary>
        /// Returns false for null. Otherwise it compares names ignoring case, so a class named
        /// "el_tower_conductor" is accepted.
        /// </summary>
        protected override bool IsValidFeatureClass(FeatureClass? featureClass)
        {
            if (featureClass == null)
            {
                Log.Debug("argument is null");
                return false;
            }

            // The IsDebugEnabled check skips building the format arguments when debug logging is
            // off.
            if (Log.IsDebugEnabled)
                Log.DebugFormat("Validate FeatureClass {0}", featureClass.Name);

            return String.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Determines if a feature has the given feature class for this FeatureClass.
        /// </summary>
        /// <param name="feature"></param>
        /// <returns></returns>
        public static bool IsValidFeature(Feature? feature)
        {
            if (feature == null)
            {
                Log.Debug("argument is null");
                return false;
            }

            if (Log.IsDebugEnabled)
                Log.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);

            // Applies the same case-insensitive name rule as IsValidFeatureClass, but reads the
            // class from the feature.
            return String.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.InvariantCultureIgnoreCase);

        }

        /// <summary>
        /// Throws on a null connection. Otherwise it asks the EL_TOWER_CONDUCTOR feature class for
        /// a new feature and wraps it.
        /// </summary>
        public static TowerConductor CreateNew(TBConnection connection)
        {
            if (connection == null)
                throw new ArgumentNullException(nameof(connection));

            var fc = connection.FeatureClasses.Get(FEATURE_CLASS_NAME);
            Feature feature = fc.CreateFeature();

            return new TowerConductor(feature);
        }

        public static TowerConductor? Get(TBConnection connection, long fid)
        {
            if (connection == null)
                throw new ArgumentNullException(nameof(connection));

            var fc = connection.FeatureClasses.Get(FEATURE_CLASS_NAME);
            Feature? feature = fc.GetFeature(fid);
            // An FID with no feature gives null instead of a wrapper around nothing.
            if (feature == null)
                return null;

            return new TowerConductor(feature);
        }

        /// <summary>
        /// Batch form of Get that loads all the given FIDs from EL_TOWER_CONDUCTOR into one
        /// collection.
        /// </summary>
        public static FeatureItemCollection<TowerConductor> Get(TBConnection connection, long[] fids)
        {
            return FeatureItem.Get<TowerConductor, FeatureItemCollection<TowerConductor>>(connection,
                FEATURE_CLASS_NAME, fids);
        }
    }
}
