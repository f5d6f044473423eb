/*
 * Gives typed, nullable access to the attributes of a duct area feature and links it to its duct
 * through a stored FID. Each property looks up its attribute by name on the wrapped Feature on
 * every get and set. On read, a database null becomes a C# null, and an empty value is written
 * back as null. Static factories build instances from a connection, either by creating a new
 * feature in the duct area feature class or by loading existing features by FID. The class checks
 * compare feature class names without regard to case.
 */
using System;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using log4net;

namespace Autodesk.Map.IM.Modules.ElectricCE.API
{
    /// <summary>
    /// The same constant names the feature class here, in the factories and in both validity
    /// checks, so changing it moves every lookup together.
    /// </summary>
    [FeatureItem(FEATURE_CLASS_NAME)]
    public class DuctArea : GeometryFeatureItem, IDuctArea
    {
        public DuctArea([NotNull] Feature feature)
            : base(feature)
        {
        }

        #region Constants
        /// <summary>
        /// Matched case-insensitively by IsValidFeatureClass and IsValidFeature, and used to fetch
        /// the feature class from a connection.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "EL_DUCT_AREA";
        /// <summary>
        /// Each of these strings is the attribute name passed to Feature.Attributes.Get and to the
        /// validation rule on the matching property.
        /// </summary>
        public const string ATTRIBUTE_ID_ACCURACY = "ID_ACCURACY";
        public const string ATTRIBUTE_AREA = "AREA";
        public const string ATTRIBUTE_CADASTRAL_INFO = "CADASTRAL_INFO";
        public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";
        public const string ATTRIBUTE_FID_DUCT = "FID_DUCT";
        public const string ATTRIBUTE_LOCATION = "LOCATION";
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
        public const string ATTRIBUTE_SERIAL_NUMBER = "SERIAL_NUMBER";
        public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";
        #endregion

        #region Properties Implementation of IDuctArea

        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_ACCURACY)]
        public Int64? AccuracyID
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ID_ACCURACY);
                // A database null becomes an empty Int64?; otherwise ValueLong is read, so a null
                // column never shows up as zero.
                return attr.IsDBNull ? (new Int64?()) : attr.ValueLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ID_ACCURACY);
                // Unwraps the long when present, so the attribute receives either a plain Int64 or
                // null.
                if (value != null) attr.Value = value.Value;
                else attr.Value = null;
            }
        }

        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CADASTRAL_INFO)]
        [CanBeNull]
        public string CadastralInfo
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_CADASTRAL_INFO);
                // Returns null without reading ValueString when the column holds a database null.
                return attr.IsDBNull ? null : attr.ValueString;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_CADASTRAL_INFO);
                // A null string is assigned as it is, so unlike the numeric setters no branch is
                // needed here.
                attr.Value = value;
            }
        }

        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_CREATION)]
        public DateTime? DateCreation
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
                return attr.IsDBNull ? (new DateTime?()) : attr.ValueDateTime;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
                // Assigns the nullable itself; boxing a DateTime? that has a value yields a plain
                // DateTime, matching the unwrapping done in the long setters.
                if (value != null) attr.Value = value;
                else attr.Value = null;
            }
        }
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_DUCT)]
        public Int64? DuctFID
        {
            get
            {
                // GetDuct reads this value to load the related duct feature.
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_DUCT);
                return attr.IsDBNull ? (new Int64?()) : attr.ValueLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_DUCT);
                if (value != null) attr.Value = value.Value;
                else attr.Value = null;
            }
        }

        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_LOCATION)]
        [CanBeNull]
        public string Location
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_LOCATION);
                return attr.IsDBNull ? null : attr.ValueString;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_LOCATION);
                attr.Value = value;
            }
        }

        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
        [CanBeNull]
        public string NameNumber
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                return attr.IsDBNull ? null : attr.ValueString;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                attr.Value = value;
            }
        }

        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
        [CanBeNull]
        public string Narrative
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                return attr.IsDBNull ? null : attr.ValueString;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                attr.Value = value;
            }
        }

        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SERIAL_NUMBER)]
        [CanBeNull]
        public string SerialNumber
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_SERIAL_NUMBER);
                return attr.IsDBNull ? null : attr.ValueString;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_SERIAL_NUMBER);
                attr.Value = value;
            }
        }

        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_USER_FLAG)]
        [CanBeNull]
        public string UserFlag
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                return attr.IsDBNull ? null : attr.ValueString;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                attr.Value = value;
            }
        }

        #endregion

        /// <summary>
        /// Gets the duct feature which is represented be the DuctFID property
        /// </summary>
        /// <returns>IDuct</returns>
        [CanBeNull]
        public IDuct GetDuct()
        {
            // Reads DuctFID twice, and each read queries the attribute. With no FID stored, it
            // returns null without calling Duct.Get. Otherwise the lookup runs on this item's own
            // Connection.
            return DuctFID == null ? null : Duct.Get(Connection, DuctFID.Value);
        }

        #region Overrides of FlatFeatureItem

        protected override bool IsValidFeatureClass([CanBeNull] FeatureClass featureClass)
        {
        // A null class is rejected with a debug message instead of an exception, so callers simply
        // get false.
        if (featureClass == null)
        {
            Log.Debug("argument is null");
            return false;
        }

        // The IsDebugEnabled guard skips building the formatted message when debug logging is off.
        if (Log.IsDebugEnabled) Log.DebugFormat("Validate FeatureClass {0}", featureClass.Name);
            // Case-insensitive comparison: a class named "el_duct_area" passes as well as
            // "EL_DUCT_AREA".
            return String.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Determines wheter the feature is a valid feature
        /// </summary>
        /// <param name="feature">The feature.</param>
        /// <returns>true if ValidFeature</returns>
        public static bool IsValidFeature([CanBeNull] Feature feature)
        {
            if (feature == null)
            {
                Log.Debug("argument is null");
                return false;
            }

            if (Log.IsDebugEnabled) Log.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            // Applies the same name test as IsValidFeatureClass to the feature's own class. The
            // FID and class are logged only when debug is enabled.
            return String.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.InvariantCultureIgnoreCase);
        }
        #endregion

        #region Static lifecycle methods

        /// <summary>
        /// Creates the new.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns>A new DuctArea object.</returns>
        [NotNull]
        public static DuctArea CreateNew([CanBeNull] TBConnection connection)
        {
            // Throws even though the parameter is marked CanBeNull, so a null connection fails
            // before any feature class lookup.
            if (connection == null) throw new ArgumentNullException("connection");

            var fc = connection.FeatureClasses.Get(FEATURE_CLASS_NAME);
            // The feature is created in the class fetched by name on the given connection.
            // CreateNew sets no attribute values itself.
            var feature = fc.CreateFeature();

            return new DuctArea(feature);
        }

        [NotNull]
        public static DuctArea Get([NotNull]TBConnection connection, long fid)
        {
            // Fetches the class by name, then the single feature by FID within it.
            var fc = connection.FeatureClasses.Get(FEATURE_CLASS_NAME);
            var feature = fc.GetFeature(fid);

            // Check that we have a Feature, if the FID was invalid, GetFeature would return null
            if (feature == null)
            {
                // Throwing here instead of returning null is what lets the method keep its NotNull
                // contract.
                throw new FeatureNotFoundException(fid);
            }

            return new DuctArea(feature);
        }

        [NotNull]
        public static FeatureItemCollection<DuctArea> Get([NotNull]TBConnection connection, [NotNull]long[] fids)
        {
            // Delegates the batch load to the shared generic helper, passing DuctArea as both item
            // type arguments along with the collection type to fill and the same class name.
            return FeatureItem.Get<DuctArea, DuctArea, FeatureItemCollection<DuctArea>>(connection, FEATURE_CLASS_NAME, fids);
        }

        #endregion

    /// <summary>
    /// A single static logger is shared by the instance members and by the static IsValidFeature.
    /// </summary>
    private static readonly ILog Log = LogManager.GetLogger(typeof(DuctArea));
    }
}
