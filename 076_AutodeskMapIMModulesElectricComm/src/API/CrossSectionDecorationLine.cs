/*
 * Wraps one feature of the EL_CS_DECORATION_L feature class as a typed line item, following the
 * same pattern as the point decoration but with only the FID_CS_ORIGIN column exposed. That column
 * is read and written as a nullable Int64, mapping database null to C# null, and GetCrossSection
 * follows it to the owning CrossSection on the same connection. Static members create a new
 * feature, fetch one or many by FID, and check class names case-insensitively.
 */
using Attribute = Autodesk.Map.IM.Data.Attribute;
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    /// <summary>
    /// Electric CrossSection Decoration Line.
    /// </summary>
    [FeatureItem(FEATURE_CLASS_NAME)]
    public class CrossSectionDecorationLine : LineStringFeatureItem, ICrossSectionSubitem
    {
        /// <summary>
        /// Used by the attributes, the lookups and both validity checks; since the checks compare
        /// whole names, a point decoration of class EL_CS_DECORATION is rejected here.
        /// </summary>
        public const String FEATURE_CLASS_NAME = "EL_CS_DECORATION_L";

        /// <summary>
        /// Static logger shared by all instances, written to only by the validity checks.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(CrossSectionDecorationLine));

        /// <summary>
        /// Backing field for FeatureItemFetcher, null until the property is first read.
        /// </summary>
        private IFeatureItemFetcher featureItemFetcher;

        #region Constructors

        /// <summary>
        /// Constructor to encapsulate the Table Feature
        /// We assume the user has alread checked the the Tableclass is of the sam type
        /// </summary>
        /// <param name="feature">the feature</param>
        public CrossSectionDecorationLine([NotNull] Feature feature) : base(feature) { }
        #endregion

        #region Properties

        /// <summary>
        /// Creates the fetcher on first access from this item's Connection under the name
        /// "ElectricFeatureFetcher" and caches it for later reads.
        /// </summary>
        [NotNull]
        public IFeatureItemFetcher FeatureItemFetcher
        {
            get
            {
                if (featureItemFetcher == null)
                {
                    featureItemFetcher = Autodesk.Map.IM.Modules.Common.API.FeatureItemFetcher.GetInstance(Connection, "ElectricFeatureFetcher", true);
                }

                return featureItemFetcher;
            }
        }

        /// <summary>
        /// ATTRIBUTE_FID_CS_ORIGIN
        /// </summary>
        public const String ATTRIBUTE_FID_CS_ORIGIN = "FID_CS_ORIGIN";

        /// <summary>
        /// Get/Set FID_CS_ORIGIN
        /// </summary>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CS_ORIGIN)]
        public Int64? CrossSectionFID
        {
            // A database null comes back as null, meaning the line has no origin cross section.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CS_ORIGIN);
                if (attribute.IsDBNull)
                    return null;
                else
                    return attribute.ValueLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CS_ORIGIN);
                // Null clears the column; any value is stored unchanged.
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        #endregion Properties

        #region ICrossSectionSubitem
        /// <summary>
        /// Get the CrossSection
        /// </summary>
        [CanBeNull]
        public CrossSection GetCrossSection()
        {
            // With no origin FID the method returns null without a database lookup.
            if (CrossSectionFID.HasValue == false)
                return null;

            // The lookup is delegated to CrossSection.Get on this item's connection.
            return CrossSection.Get(Connection, CrossSectionFID.Value);
        }
        #endregion ICrossSectionSubitem

        #region Static
        /// <summary>
        /// Tell if the FeatureClass is the relevant one
        /// </summary>
        /// <remarks>Override so sub classes can extend it</remarks>
        protected override bool IsValidFeatureClass([CanBeNull] FeatureClass featureClass)
        {
            if (featureClass == null)
            {
                Log.Debug("argument is null");
                return false;
            }

            if (Log.IsDebugEnabled)
                Log.DebugFormat("Validate FeatureClass {0}", featureClass.Name);

            // Case is ignored, so "el_cs_decoration_l" matches, but "EL_CS_DECORATION" does not.
            return String.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Tell if the Feature is the relevant one
        /// </summary>
        public static Boolean IsValidFeature([CanBeNull] Feature feature)
        {

            // A null feature yields false and is only logged.
            if (feature == null)
            {
                Log.Debug("argument is null");
                return false;
            }

            if (Log.IsDebugEnabled)
                Log.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);

            return String.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name,
                StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Creates the new.
        /// </summary>
        /// <param name="connection">The connection.</param>
        [NotNull]
        public static CrossSectionDecorationLine CreateNew([NotNull] TBConnection connection)
        {
            // A null connection throws before any feature class lookup.
            if (connection == null)
                throw new ArgumentNullException("connection");

            FeatureClass featureClass = connection.FeatureClasses.Get(FEATURE_CLASS_NAME);
            // The feature is created through the class found by name and wrapped in a new
            // instance.
            Feature feature = featureClass.CreateFeature();
            return new CrossSectionDecorationLine(feature);
        }

        /// <summary>
        /// Get a Model  
        /// </summary>
        /// <param name="connection">The connection to get it from</param>
        /// <param name="fid">The feature id</param>
        /// <returns></returns>
        [CanBeNull]
        public static CrossSectionDecorationLine Get([NotNull] TBConnection connection, Int64 fid)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");

            FeatureClass featureClass = connection.FeatureClasses.Get(FEATURE_CLASS_NAME);
            Feature feature = featureClass.GetFeature(fid);
            // A missing FID gives null rather than an exception.
            if (feature == null)
                return null;

            return new CrossSectionDecorationLine(feature);
        }

        /// <summary>
        /// Get list with CrossSectionDecorationLine with the specified FIDs
        /// </summary>
        [NotNull]
        public static FeatureItemCollection<CrossSectionDecorationLine> Get([NotNull] TBConnection connection, [NotNull] Int64[] fids)
        {
            // Hands the class name and FID array to the inherited generic Get.
            return Get<CrossSectionDecorationLine, FeatureItemCollection<CrossSectionDecorationLine>>(connection, FEATURE_CLASS_NAME, fids);
        }

        #endregion Static

    }
}
