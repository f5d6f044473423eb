/*
 * Wraps one feature of the EL_CS_DECORATION feature class as a typed item, so callers read and
 * write its columns as C# properties instead of going through the attribute collection by name.
 * Most getters turn a database null into a C# null, and their setters write null back when given
 * no value. The FID_CS_ORIGIN column links the decoration to a CrossSection, which GetCrossSection
 * resolves on demand through the same connection. Static members create a new feature, look one up
 * by FID or many by an FID array, and check whether a feature or feature class has this class
 * name.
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
    /// Electric CrossSection Decoration point.
    /// </summary>
    [FeatureItem(FEATURE_CLASS_NAME)]
    public class CrossSectionDecoration : GeometryFeatureItem, ICrossSectionSubitem
    {
        /// <summary>
        /// The single class name used everywhere in this type: by the FeatureItem and validation
        /// rule attributes, by the lookups in CreateNew and Get, and by both validity checks, so
        /// changing it here changes all of them together.
        /// </summary>
        public const String FEATURE_CLASS_NAME = "EL_CS_DECORATION";

        /// <summary>
        /// Static logger shared by all instances; in this class it is only written to by the two
        /// validity checks.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(CrossSectionDecoration));

        /// <summary>
        /// Backing field for FeatureItemFetcher; it stays null until the property is first read and
        /// is then reused for the life of this instance.
        /// </summary>
        private IFeatureItemFetcher featureItemFetcher;

        #region Constructors

        /// <summary>
        /// Constructor to encapsulate the Table Feature
        /// We assume the user has alread checked the the Tableclass is of the sam type
        /// </summary>
        /// <param name="feature">the feature</param>
        public CrossSectionDecoration([NotNull] Feature feature) : base(feature) { }
        #endregion

        #region Properties

        /// <summary>
        /// Lazily builds the fetcher on first access from this item's Connection and caches it, so
        /// later reads do not call GetInstance again.
        /// </summary>
        [NotNull]
        public IFeatureItemFetcher FeatureItemFetcher
        {
            get
            {
                if (featureItemFetcher == null)
                {
                    // The fetcher is requested by the fixed name "ElectricFeatureFetcher", the
                    // same argument CrossSectionDecorationLine passes.
                    featureItemFetcher = Autodesk.Map.IM.Modules.Common.API.FeatureItemFetcher.GetInstance(Connection, "ElectricFeatureFetcher", true);
                }

                return featureItemFetcher;
            }
        }

        /// <summary>
        /// ATTRIBUTE_AREA
        /// </summary>
        public const String ATTRIBUTE_AREA = "AREA";

        /// <summary>
        /// ATTRIBUTE_FID_CS_ORIGIN
        /// </summary>
        public const String ATTRIBUTE_FID_CS_ORIGIN = "FID_CS_ORIGIN";

        /// <summary>
        /// ATTRIBUTE_LENGTH
        /// </summary>
        public const String ATTRIBUTE_LENGTH = "LENGTH";

        /// <summary>
        /// ATTRIBUTE_ORIENTATION
        /// </summary>
        public const String ATTRIBUTE_ORIENTATION = "ORIENTATION";

        /// <summary>
        /// ATTRIBUTE_QUALITY
        /// </summary>
        public const String ATTRIBUTE_QUALITY = "QUALITY";

        /// <summary>
        /// ATTRIBUTE_USER_FLAG
        /// </summary>
        public const String ATTRIBUTE_USER_FLAG = "USER_FLAG";

        /// <summary>
        /// Get/Set AREA
        /// </summary>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_AREA)]
        public Double? Area
        {
            // An empty AREA column comes back as null rather than 0, so callers can tell "not
            // measured" apart from a real zero area.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_AREA);
                if (attribute.IsDBNull)
                    return null;
                else
                    return attribute.ValueDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_AREA);
                // Passing null clears the column to a database null; any value is stored
                // unchanged.
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Get/Set FID_CS_ORIGIN
        /// </summary>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CS_ORIGIN)]
        public Int64? CrossSectionFID
        {
            // This is the link GetCrossSection follows; null means the decoration has no origin
            // cross section.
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
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Get/Set LENGTH
        /// </summary>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_LENGTH)]
        public Double? Length
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_LENGTH);
                if (attribute.IsDBNull)
                    return null;
                else
                    return attribute.ValueDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_LENGTH);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Get/Set ORIENTATION
        /// </summary>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ORIENTATION)]
        public Double Orientation
        {
            // Unlike the other getters there is no IsDBNull check here; the column is read through
            // ValueDouble as is.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ORIENTATION);
                return attribute.ValueDouble;
            }
            // The property is a non-nullable Double, so this setter always writes a number and
            // cannot clear the column.
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ORIENTATION);
                attribute.Value = value;
            }
        }

        /// <summary>
        /// Get/Set QUALITY
        /// </summary>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_QUALITY)]
        public Int64? Quality
        {
            // Same null mapping as CrossSectionFID, read through ValueLong.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_QUALITY);
                if (attribute.IsDBNull)
                    return null;
                else
                    return attribute.ValueLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_QUALITY);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Get/Set ATTRIBUTE_USER_FLAG.
        /// </summary>
        /// <value>The user flag.</value>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_USER_FLAG)]
        [CanBeNull]
        public String UserFlag
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                if (attribute.IsDBNull)
                    return null;
                else
                    return attribute.ValueString;
            }
            // The string is assigned directly, so null passes straight through to the attribute
            // without the HasValue branch the numeric setters need.
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                attribute.Value = value;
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
            // Without a stored origin FID there is nothing to look up, so null is returned without
            // touching the database.
            if (CrossSectionFID.HasValue == false)
                return null;

            // Each read of CrossSectionFID fetches the attribute again; the lookup itself is
            // delegated to CrossSection.Get on this item's connection.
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
            // A null class is treated as not matching and only logged, never thrown.
            if (featureClass == null)
            {
                Log.Debug("argument is null");
                return false;
            }

            // The guard keeps the format call from running when debug logging is off.
            if (Log.IsDebugEnabled)
                Log.DebugFormat("Validate FeatureClass {0}", featureClass.Name);

            // The comparison ignores case, so "el_cs_decoration" matches, but it is exact
            // otherwise: "EL_CS_DECORATION_L" does not match.
            return String.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Tell if the Feature is the relevant one
        /// </summary>
        public static Boolean IsValidFeature([CanBeNull] Feature feature)
        {

            // Static counterpart of IsValidFeatureClass, so a caller can check a Feature before
            // wrapping it; a null feature yields false.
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
        public static CrossSectionDecoration CreateNew([NotNull] TBConnection connection)
        {
            // A null connection throws at once instead of failing later in the feature class
            // lookup.
            if (connection == null)
                throw new ArgumentNullException("connection");

            FeatureClass featureClass = connection.FeatureClasses.Get(FEATURE_CLASS_NAME);
            // The feature is created by the feature class found by name and then wrapped in a new
            // instance.
            Feature feature = featureClass.CreateFeature();
            return new CrossSectionDecoration(feature);
        }

        /// <summary>
        /// Get a Model  
        /// </summary>
        /// <param name="connection">The connection to get it from</param>
        /// <param name="fid">The feature id</param>
        /// <returns></returns>
        [CanBeNull]
        public static CrossSectionDecoration Get([NotNull] TBConnection connection, Int64 fid)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");

            FeatureClass featureClass = connection.FeatureClasses.Get(FEATURE_CLASS_NAME);
            Feature feature = featureClass.GetFeature(fid);
            // A missing FID gives null rather than an exception, which is why the result is marked
            // CanBeNull.
            if (feature == null)
                return null;

            return new CrossSectionDecoration(feature);
        }

        /// <summary>
        /// Get list with CrossSectionDecoration with the specified FIDs
        /// </summary>
        [NotNull]
        public static FeatureItemCollection<CrossSectionDecoration> Get([NotNull] TBConnection connection, [NotNull] Int64[] fids)
        {
            // Batch lookup hands the class name and FID array to the inherited generic Get, which
            // builds the typed collection.
            return Get<CrossSectionDecoration, FeatureItemCollection<CrossSectionDecoration>>(connection, FEATURE_CLASS_NAME, fids);
        }

        #endregion Static

    }
}
