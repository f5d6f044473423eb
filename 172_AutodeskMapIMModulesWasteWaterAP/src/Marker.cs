/*
 * Wraps one feature of the WW_MARKER feature class as a typed object. Two static lookups fetch a
 * single marker by its fid, or every marker whose FID_FEATURE equals a given fid. Each property
 * reads or writes one attribute of the wrapped Feature through Feature.Attributes.Get. Numeric and
 * date properties pass null straight through, while text properties turn a database null into an
 * empty string on read and store an empty string for null or empty input. Relation properties
 * follow foreign-key attributes to related features on every read, except the maintenance
 * collection, which is built once and kept in a field.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Common;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Data.DataValidation;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// The FeatureItem tag uses the same class-name constant as the lookups and both validity
    /// checks, so changing that constant moves all of them together.
    /// </summary>
    [FeatureItem(FEATURE_CLASS_NAME)]
    public class Marker: PointFeatureItem
    {
        /// <summary>
        /// Used to look up the feature class in GetMarker and GetMarkers, in every
        /// AttributeValidationRule tag, and in the ordinal name comparisons at the end of the
        /// class. Because those comparisons are ordinal, "ww_marker" would not match this value.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_MARKER";

        #region Attribute Names

        
        /// <summary>
        /// Each ATTRIBUTE_ constant is the key passed to Feature.Attributes.Get by both the getter
        /// and the setter of one property, and is repeated in that property's FeatureAttribute and
        /// AttributeValidationRule tags. Editing a value changes which column that property reads
        /// and writes.
        /// </summary>
        public const string ATTRIBUTE_DATE_ACQUIRED = "DATE_ACQUIRED";

        /// <summary>
        /// Backs DateCreation; read as a nullable DateTime.
        /// </summary>
        public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";

        /// <summary>
        /// Backs DateStartup; read as a nullable DateTime.
        /// </summary>
        public const string ATTRIBUTE_DATE_STARTUP = "DATE_STARTUP";

        /// <summary>
        /// Holds the fid that ConcessionaireContact resolves against the contact class.
        /// </summary>
        public const string ATTRIBUTE_FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";

        /// <summary>
        /// Besides backing FeatureFID, this column name is the filter in GetMarkers, the foreign
        /// key in the Maintenances query, and the key for every parent getter that resolves
        /// FeatureFID, from Anode through Valve.
        /// </summary>
        public const string ATTRIBUTE_FID_FEATURE = "FID_FEATURE";

        /// <summary>
        /// Holds the fid that InstallerContact resolves against the contact class.
        /// </summary>
        public const string ATTRIBUTE_FID_INSTALLER = "FID_INSTALLER";

        /// <summary>
        /// Backs LocationFID, which the Location getter resolves. It is a different column from
        /// ATTRIBUTE_LOCATION, which holds free text.
        /// </summary>
        public const string ATTRIBUTE_FID_LOCATION = "FID_LOCATION";

        /// <summary>
        /// Backs MaintenanceFID, which MaintenanceContact resolves as a contact. The Maintenances
        /// collection does not use this column; it filters on FID_FEATURE.
        /// </summary>
        public const string ATTRIBUTE_FID_MAINTENANCE = "FID_MAINTENANCE";

        /// <summary>
        /// Holds the fid that the Manufacturer getter resolves.
        /// </summary>
        public const string ATTRIBUTE_FID_MANUFACTURER = "FID_MANUFACTURER";

        /// <summary>
        /// Holds the fid that OperatorContact resolves against the contact class.
        /// </summary>
        public const string ATTRIBUTE_FID_OPERATOR = "FID_OPERATOR";

        /// <summary>
        /// Holds the fid that OwnerContact resolves against the contact class.
        /// </summary>
        public const string ATTRIBUTE_FID_OWNER = "FID_OWNER";

        /// <summary>
        /// Backs GroundElevation, read as a nullable double.
        /// </summary>
        public const string ATTRIBUTE_GROUND_ELEVATION = "GROUND_ELEVATION";

        /// <summary>
        /// Backs House, a text column whose database null is read back as an empty string.
        /// </summary>
        public const string ATTRIBUTE_HOUSE = "HOUSE";

        /// <summary>
        /// Backs HouseSupplement, another text column with empty-string handling.
        /// </summary>
        public const string ATTRIBUTE_HOUSE_SUPPLEMENT = "HOUSE_SUPPLEMENT";

        /// <summary>
        /// This and the other ID_ constants back nullable long properties; the shown code does no
        /// range or lookup check on the stored numbers.
        /// </summary>
        public const string ATTRIBUTE_ID_ACCURACY = "ID_ACCURACY";

        public const string ATTRIBUTE_ID_CONDITION = "ID_CONDITION";

        public const string ATTRIBUTE_ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";

        public const string ATTRIBUTE_ID_FOUNDATION = "ID_FOUNDATION";

        public const string ATTRIBUTE_ID_FUNCTION = "ID_FUNCTION";

        public const string ATTRIBUTE_ID_MATERIAL = "ID_MATERIAL";

        public const string ATTRIBUTE_ID_POLE_MATERIAL = "ID_POLE_MATERIAL";

        public const string ATTRIBUTE_ID_ROCK_CONDITION = "ID_ROCK_CONDITION";

        public const string ATTRIBUTE_ID_SIGN_MATERIAL = "ID_SIGN_MATERIAL";

        public const string ATTRIBUTE_ID_SOIL_CONDITION = "ID_SOIL_CONDITION";

        /// <summary>
        /// Backs LocationString, a text column, not the Location relation.
        /// </summary>
        public const string ATTRIBUTE_LOCATION = "LOCATION";

        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";

        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";

        /// <summary>
        /// This, POLE_HEIGHT, SIGN_HEIGHT and SIGN_WIDTH back nullable double properties.
        /// </summary>
        public const string ATTRIBUTE_POLE_DEPTH = "POLE_DEPTH";

        public const string ATTRIBUTE_POLE_HEIGHT = "POLE_HEIGHT";

        public const string ATTRIBUTE_SIGN_HEIGHT = "SIGN_HEIGHT";

        public const string ATTRIBUTE_SIGN_TEXT = "SIGN_TEXT";

        public const string ATTRIBUTE_SIGN_WIDTH = "SIGN_WIDTH";

        /// <summary>
        /// This, VALUE, NARRATIVE, NAME_NUMBER and SIGN_TEXT back string properties that never hand
        /// out a database null.
        /// </summary>
        public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";

        /// <summary>
        /// Backs the Value property. The name is the column key, not the C# setter keyword `value`.
        /// </summary>
        public const string ATTRIBUTE_VALUE = "VALUE";
        #endregion


        #region Constructors
        /// <summary>
        /// Only forwards the feature to PointFeatureItem. No class-name check happens in this
        /// constructor itself.
        /// </summary>
        public Marker([NotNull] Feature feature)
            : base(feature)
        {
        }
        #endregion

        #region Static Methods

        /// <summary>
        /// Returns a marker for an exact fid and throws instead of returning null. A null
        /// connection gives ArgumentNullException; a fid with no feature in WW_MARKER gives
        /// ArgumentException. For example, GetMarker(conn, 7) with no feature 7 throws with
        /// parameter name "markerFid".
        /// </summary>
        [NotNull]
        public static Marker GetMarker([NotNull] TBConnection connection, long markerFid)
        {
            //validation
            if (connection == null)
                throw new ArgumentNullException("connection");

            // The feature class is looked up by name on every call; nothing is cached between
            // calls.
            var fc = connection.FeatureClasses.Get(FEATURE_CLASS_NAME);
            // GetFeature returns null for an unknown fid, which the check below turns into an
            // exception.
            var feature = fc.GetFeature(markerFid);
            if (feature == null)
            {
                // The second argument names the offending parameter so callers can tell it apart
                // from the connection check.
                throw new ArgumentException("The fid of the given marker is invalid.", "markerFid");
            }

            // A new wrapper is created per call, so two calls with the same fid give two distinct
            // Marker objects over the same feature data.
            return new Marker(feature);

        }

        /// <summary>
        /// Collects every marker whose FID_FEATURE attribute equals referedFid. It is internal, and
        /// unlike GetMarker it never throws for a missing match: no matches give an empty list,
        /// never null. Only a null connection throws.
        /// </summary>
        [NotNull]
        internal static IList<Marker> GetMarkers([NotNull] TBConnection connection, long referedFid)
        {
            //validation
            if (connection == null)
                throw new ArgumentNullException("connection");

            // Filled in the order GetFeatures yields the features; no sorting or de-duplication
            // happens.
            var markers = new List<Marker>();

            // Same by-name class lookup as GetMarker, repeated per call.
            var fc = connection.FeatureClasses.Get(FEATURE_CLASS_NAME);

            // The filter is plain string concatenation of the column name and the number. For
            // referedFid 42 it becomes "FID_FEATURE = 42", and for -5 it becomes "FID_FEATURE =
            // -5". Only a long can be spliced in, so no quoted text enters the filter.
            foreach (Feature featrue in fc.GetFeatures(ATTRIBUTE_FID_FEATURE + " = " + referedFid.ToString()))
            {
                // Each matching feature is wrapped in its own Marker without further checks.
                markers.Add(new Marker(featrue));
            }

            // The caller receives the mutable List itself typed as IList, so adding to it does not
            // affect the database.
            return markers;
        }
        #endregion

        /// <summary>
        /// Nullable date that round-trips through the attribute. Reading gives null when the column
        /// is null. Writing null stores null and writing a date stores that date, so setting null
        /// and reading again yields null.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DATE_ACQUIRED)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_ACQUIRED)]
        public DateTime? DateAcquired
        {
            get
            {
                // The attribute object is fetched fresh on every get; nothing is cached on the
                // Marker.
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_ACQUIRED);
                // ValueNullableDateTime is what maps a database null to a C# null here.
                return attribute.ValueNullableDateTime;
            }
            set
            {
                // The setter fetches the same attribute again rather than sharing it with the
                // getter.
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_ACQUIRED);

                // Splitting on HasValue means a plain DateTime is stored for a value, and null
                // otherwise.
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    // Storing null clears the column instead of writing a default date.
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Same nullable-date pattern as DateAcquired, over DATE_CREATION.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DATE_CREATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_CREATION)]
        public DateTime? DateCreation
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
                return attribute.ValueNullableDateTime;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);

                if (value.HasValue)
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
        /// Same nullable-date pattern, over DATE_STARTUP.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DATE_STARTUP)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_STARTUP)]
        public DateTime? DateStartup
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_STARTUP);
                return attribute.ValueNullableDateTime;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_STARTUP);

                if (value.HasValue)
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
        /// Nullable fid of a contact. When null, ConcessionaireContact returns null without
        /// querying. When set, that getter loads the contact with this fid from WW_CONTACT.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_CONCESSIONAIRE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CONCESSIONAIRE)]
        public long? ConcessionaireFID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE);

                if (value.HasValue)
                {
                    // The long is stored directly; nothing checks that a contact with this fid
                    // exists.
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// The key every FeatureFID-based parent getter uses. A null here makes all of them return
        /// null without any query. Setting it changes what each of those getters resolves on its
        /// next read, since none of them caches.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_FEATURE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_FEATURE)]
        public long? FeatureFID
        {
            get
            {
                // ValueNullableLong gives null for a database null, which is what the relation
                // getters test.
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_FEATURE);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_FEATURE);

                if (value.HasValue)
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
        /// Nullable fid resolved by InstallerContact. Null stores a database null.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_INSTALLER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_INSTALLER)]
        public long? InstallerFID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER);

                if (value.HasValue)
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
        /// Nullable fid resolved by the Location getter. It is unrelated to the text in
        /// LocationString.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_LOCATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_LOCATION)]
        public long? LocationFID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);

                if (value.HasValue)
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
        /// Nullable fid resolved by MaintenanceContact as a contact.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_MAINTENANCE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MAINTENANCE)]
        public long? MaintenanceFID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE);

                if (value.HasValue)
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
        /// Nullable fid resolved by the Manufacturer getter.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_MANUFACTURER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MANUFACTURER)]
        public long? ManufacturerFID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MANUFACTURER);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MANUFACTURER);

                if (value.HasValue)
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
        /// Nullable fid resolved by OperatorContact.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_OPERATOR)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OPERATOR)]
        public long? OperatorFID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR);

                if (value.HasValue)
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
        /// Nullable fid resolved by OwnerContact.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_OWNER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OWNER)]
        public long? OwnerFID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OWNER);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OWNER);

                if (value.HasValue)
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
        /// Nullable double; null clears the column, and any double, including 0, is stored as
        /// given.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_GROUND_ELEVATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_GROUND_ELEVATION)]
        public double? GroundElevation
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_GROUND_ELEVATION);
                return attribute.ValueNullableDouble;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_GROUND_ELEVATION);

                if (value.HasValue)
                {
                    // The unwrapped double is assigned, so the attribute receives a double rather
                    // than a Nullable.
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Text property that hides database nulls. Reading a null column gives "". Writing null or
        /// "" stores "" rather than null, so after a set through this property the column holds ""
        /// instead of a database null.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_HOUSE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_HOUSE)]
        public string House
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_HOUSE);
                // IsDBNull is tested before ValueString, so a database null is never read as a
                // string value.
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_HOUSE);

                // Null and empty input are treated alike. Other text, including whitespace only
                // such as " ", is stored unchanged.
                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                }
                else
                {
                    // An empty string is written, not null, so setting null and reading back
                    // returns "".
                    attribute.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Same empty-string handling as House, over HOUSE_SUPPLEMENT.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_HOUSE_SUPPLEMENT)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_HOUSE_SUPPLEMENT)]
        public string HouseSupplement
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_HOUSE_SUPPLEMENT);
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_HOUSE_SUPPLEMENT);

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

        /// <summary>
        /// Nullable long code. The value is stored as given, with no lookup against a code table in
        /// this code.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_ACCURACY)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_ACCURACY)]
        public long? AccuracyID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_ACCURACY);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_ACCURACY);

                if (value.HasValue)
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
        /// Nullable long code with the same null pass-through as AccuracyID.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_CONDITION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_CONDITION)]
        public long? ConditionID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_CONDITION);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_CONDITION);

                if (value.HasValue)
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
        /// Nullable long code; null stores a database null.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_DISPOSITION_STATE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_DISPOSITION_STATE)]
        public long? DispositionStateID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);

                if (value.HasValue)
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
        /// Nullable long code; null stores a database null.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_FOUNDATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_FOUNDATION)]
        public long? FoundationID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_FOUNDATION);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_FOUNDATION);

                if (value.HasValue)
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
        /// Nullable long code; null stores a database null.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_FUNCTION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_FUNCTION)]
        public long? FunctionID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_FUNCTION);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_FUNCTION);

                if (value.HasValue)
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
        /// Nullable long code; null stores a database null.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_MATERIAL)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_MATERIAL)]
        public long? MaterialID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);

                if (value.HasValue)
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
        /// Nullable long code; null stores a database null.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_POLE_MATERIAL)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_POLE_MATERIAL)]
        public long? PoleMaterialID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_POLE_MATERIAL);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_POLE_MATERIAL);

                if (value.HasValue)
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
        /// Nullable long code; null stores a database null.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_ROCK_CONDITION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_ROCK_CONDITION)]
        public long? RockConditionID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_ROCK_CONDITION);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_ROCK_CONDITION);

                if (value.HasValue)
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
        /// Nullable long code; null stores a database null.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_SIGN_MATERIAL)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_SIGN_MATERIAL)]
        public long? SignMaterialID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_SIGN_MATERIAL);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_SIGN_MATERIAL);

                if (value.HasValue)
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
        /// Nullable long code; null stores a database null.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_SOIL_CONDITION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_SOIL_CONDITION)]
        public long? SoilConditionID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_SOIL_CONDITION);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_SOIL_CONDITION);

                if (value.HasValue)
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
        /// Free text from the LOCATION column, with the same empty-string handling as House. It is
        /// a different value from the Location relation, which follows FID_LOCATION.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_LOCATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_LOCATION)]
        public string LocationString
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_LOCATION);
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_LOCATION);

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

        /// <summary>
        /// Text with empty-string handling: a null column reads as "", and null input is written as
        /// "".
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
        public string NameNumber
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);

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

        /// <summary>
        /// Text with empty-string handling. Whatever length the column allows is not checked here.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
        public string Narrative
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);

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

        /// <summary>
        /// Nullable double; no sign or range check is made on the depth before storing.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_POLE_DEPTH)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_POLE_DEPTH)]
        public double? PoleDepth
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_POLE_DEPTH);
                return attribute.ValueNullableDouble;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_POLE_DEPTH);

                if (value.HasValue)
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
        /// Nullable double stored as given; null clears it.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_POLE_HEIGHT)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_POLE_HEIGHT)]
        public double? PoleHeight
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_POLE_HEIGHT);
                return attribute.ValueNullableDouble;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_POLE_HEIGHT);

                if (value.HasValue)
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
        /// Nullable double stored as given; null clears it.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_SIGN_HEIGHT)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SIGN_HEIGHT)]
        public double? SignHeight
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_SIGN_HEIGHT);
                return attribute.ValueNullableDouble;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_SIGN_HEIGHT);

                if (value.HasValue)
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
        /// Text with empty-string handling, like House.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_SIGN_TEXT)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SIGN_TEXT)]
        public string SignText
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_SIGN_TEXT);
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_SIGN_TEXT);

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

        /// <summary>
        /// Nullable double stored as given; null clears it.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_SIGN_WIDTH)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SIGN_WIDTH)]
        public double? SignWidth
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_SIGN_WIDTH);
                return attribute.ValueNullableDouble;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_SIGN_WIDTH);

                if (value.HasValue)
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
        /// Text with empty-string handling. Any non-empty string is stored as is.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_USER_FLAG)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_USER_FLAG)]
        public string UserFlag
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);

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

        /// <summary>
        /// Text with empty-string handling. Inside its setter, `value` is the assigned string, not
        /// this property.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_VALUE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_VALUE)]
        public string Value
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_VALUE);
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_VALUE);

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

        //ChildRelation & ParentRelations
        #region Associations


        [ClearFeatureCacheField]
        FeatureItemCollection<Maintenance> collectionMaintenances;
        /// <summary>
        ///     To Many Relationship
        /// </summary>
        [NotNull]
        [ChildRelation("WW_MAINTENANCE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Maintenance> Maintenances
        {
            // Built on first read, then returned from the field on every later read. The cached
            // collection is not refreshed when FID or the database changes, so later reads can be
            // stale until the field is reset.
            get
            {
                // This early return is what makes repeated reads return the same collection
                // instance.
                if (collectionMaintenances != null) return collectionMaintenances;
                
                // In memory mode no database query runs, and the collection starts empty for this
                // Marker.
                if (IsMemoryMode)
                {
                    collectionMaintenances = new FeatureItemCollection<Maintenance>(Connection);
                }
                else
                {
                    // Loads WW_MAINTENANCE features whose FID_FEATURE equals this marker's FID.
                    // The attribute tag above lists "FID", "FID", but this query uses the
                    // FID_FEATURE column and this marker's FID.
                    collectionMaintenances = Get<Maintenance, FeatureItemCollection<Maintenance>>(Connection, "WW_MAINTENANCE", ATTRIBUTE_FID_FEATURE, FID);
                }

                // Returns the cached instance, which is never null once either branch has run.
                return collectionMaintenances;
            }
        }

        /// <summary>
        ///     ConcessionaireContact To One Relationship
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_CONCESSIONAIRE")]
        public Contact ConcessionaireContact
        {
            get
            {
                // Testing for null first avoids a query when no concessionaire is set. Otherwise
                // the contact is loaded by fid on every read, so two reads give two lookups.
                return ConcessionaireFID == null ? null : Get<Contact>(Connection, "WW_CONTACT", ConcessionaireFID.Value);
            }
        }

        /// <summary>
        ///     Anode To One Relationship
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_ANODE", "FID", "FID_FEATURE")]
        public Anode Anode
        {
            get
            {
                // Each FeatureFID getter queries its own feature class with the same fid. So
                // Anode, Cover, Manhole and the rest all try the one value stored in FID_FEATURE.
                // Results are not cached.
                return FeatureFID == null ? null : Get<Anode>(Connection, "WW_ANODE", FeatureFID.Value);
            }
        }
        /// <summary>
        ///     AnodeTestStation To One Relationship
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_ANODE_TEST_STATION", "FID", "FID_FEATURE")]
        public AnodeTestStation AnodeTestStation
        {
            get
            {
                // Same FeatureFID lookup, against WW_ANODE_TEST_STATION, through the inherited
                // Get.
                return FeatureFID == null ? null : Get<AnodeTestStation>(Connection, "WW_ANODE_TEST_STATION", FeatureFID.Value);
            }
        }
        /// <summary>
        ///     Cover To One Relationship
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_COVER", "FID", "FID_FEATURE")]
        public Cover Cover
        {
            get
            {
                // Same FeatureFID lookup, against WW_COVER, through the inherited Get.
                return FeatureFID == null ? null : Get<Cover>(Connection, "WW_COVER", FeatureFID.Value);
            }
        }
        /// <summary>
        ///     Discharge To One Relationship
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_DISCHARGE", "FID", "FID_FEATURE")]
        public Discharge Discharge
        {
            get
            {
                // This getter calls Get through UtilityFeatureItem explicitly, while Anode, Cover
                // and several others call the inherited Get. The key and the null check are the
                // same.
                return FeatureFID == null ? null : UtilityFeatureItem.Get<Discharge>(Connection, "WW_DISCHARGE", FeatureFID.Value);
            }
        }
        /// <summary>
        ///     DisposalTank To One Relationship
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_DISPOSAL_TANK", "FID", "FID_FEATURE")]
        public DisposalTank DisposalTank
        {
            get
            {
                // FeatureFID lookup against WW_DISPOSAL_TANK via UtilityFeatureItem.Get.
                return FeatureFID == null ? null : UtilityFeatureItem.Get<DisposalTank>(Connection, "WW_DISPOSAL_TANK", FeatureFID.Value);
            }
        }
        /// <summary>
        ///     FiltrationBed To One Relationship
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_FILTRATION_BED", "FID", "FID_FEATURE")]
        public FiltrationBed FiltrationBed
        {
            get
            {
                // FeatureFID lookup against WW_FILTRATION_BED via the inherited Get.
                return FeatureFID == null ? null : Get<FiltrationBed>(Connection, "WW_FILTRATION_BED", FeatureFID.Value);
            }
        }
        /// <summary>
        ///     Fitting To One Relationship
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_FITTING", "FID", "FID_FEATURE")]
        public Fitting Fitting
        {
            get
            {
                // FeatureFID lookup against WW_FITTING via UtilityFeatureItem.Get.
                return FeatureFID == null ? null : UtilityFeatureItem.Get<Fitting>(Connection, "WW_FITTING", FeatureFID.Value);
            }
        }
        /// <summary>
        ///     GreaseTrap To One Relationship
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_GREASE_TRAP", "FID", "FID_FEATURE")]
        public GreaseTrap GreaseTrap
        {
            get
            {
                // FeatureFID lookup against WW_GREASE_TRAP via UtilityFeatureItem.Get.
                return FeatureFID == null ? null : UtilityFeatureItem.Get<GreaseTrap>(Connection, "WW_GREASE_TRAP", FeatureFID.Value);
            }
        }
        /// <summary>
        ///     GritChamber To One Relationship
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_GRIT_CHAMBER", "FID", "FID_FEATURE")]
        public GritChamber GritChamber
        {
            get
            {
                // FeatureFID lookup against WW_GRIT_CHAMBER via UtilityFeatureItem.Get.
                return FeatureFID == null ? null : UtilityFeatureItem.Get<GritChamber>(Connection, "WW_GRIT_CHAMBER", FeatureFID.Value);
            }
        }
        /// <summary>
        ///     HouseConnector To One Relationship
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_HOUSE_CONNECTOR", "FID", "FID_FEATURE")]
        public HouseConnector HouseConnector
        {
            get
            {
                // FeatureFID lookup against WW_HOUSE_CONNECTOR via UtilityFeatureItem.Get.
                return FeatureFID == null ? null : UtilityFeatureItem.Get<HouseConnector>(Connection, "WW_HOUSE_CONNECTOR", FeatureFID.Value);
            }
        }
        /// <summary>
        ///     IntermediatePoint To One Relationship
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_INTERMEDIATE_POINT", "FID", "FID_FEATURE")]
        public IntermediatePoint IntermediatePoint
        {
            get
            {
                // FeatureFID lookup against WW_INTERMEDIATE_POINT via UtilityFeatureItem.Get.
                return FeatureFID == null ? null : UtilityFeatureItem.Get<IntermediatePoint>(Connection, "WW_INTERMEDIATE_POINT", FeatureFID.Value);
            }
        }
        /// <summary>
        ///     Lagoon To One Relationship
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_LAGOON", "FID", "FID_FEATURE")]
        public Lagoon Lagoon
        {
            get
            {
                // FeatureFID lookup against WW_LAGOON via UtilityFeatureItem.Get.
                return FeatureFID == null ? null : UtilityFeatureItem.Get<Lagoon>(Connection, "WW_LAGOON", FeatureFID.Value);
            }
        }
        /// <summary>
        ///     Manhole To One Relationship
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_MANHOLE", "FID", "FID_FEATURE")]
        public Manhole Manhole
        {
            get
            {
                // FeatureFID lookup against WW_MANHOLE via UtilityFeatureItem.Get.
                return FeatureFID == null ? null : UtilityFeatureItem.Get<Manhole>(Connection, "WW_MANHOLE", FeatureFID.Value);
            }
        }
        /// <summary>
        ///     Meter To One Relationship
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_METER", "FID", "FID_FEATURE")]
        public Meter Meter
        {
            get
            {
                // FeatureFID lookup against WW_METER via UtilityFeatureItem.Get.
                return FeatureFID == null ? null : UtilityFeatureItem.Get<Meter>(Connection, "WW_METER", FeatureFID.Value);
            }
        }
        /// <summary>
        ///     Neutralizer To One Relationship
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_NEUTRALIZER", "FID", "FID_FEATURE")]
        public Neutralizer Neutralizer
        {
            get
            {
                // FeatureFID lookup against WW_NEUTRALIZER via UtilityFeatureItem.Get.
                return FeatureFID == null ? null : UtilityFeatureItem.Get<Neutralizer>(Connection, "WW_NEUTRALIZER", FeatureFID.Value);
            }
        }
        /// <summary>
        ///     OilWaterSep To One Relationship
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_OIL_WATER_SEP", "FID", "FID_FEATURE")]
        public OilWaterSep OilWaterSep
        {
            get
            {
                // FeatureFID lookup against WW_OIL_WATER_SEP via UtilityFeatureItem.Get.
                return FeatureFID == null ? null : UtilityFeatureItem.Get<OilWaterSep>(Connection, "WW_OIL_WATER_SEP", FeatureFID.Value);
            }
        }
        /// <summary>
        ///     Outfall To One Relationship
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_OUTFALL", "FID", "FID_FEATURE")]
        public Outfall Outfall
        {
            get
            {
                // FeatureFID lookup against WW_OUTFALL via UtilityFeatureItem.Get.
                return FeatureFID == null ? null : UtilityFeatureItem.Get<Outfall>(Connection, "WW_OUTFALL", FeatureFID.Value);
            }
        }
        /// <summary>
        ///     ProtectionArea To One Relationship
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_PROTECTION_AREA", "FID", "FID_FEATURE")]
        public ProtectionArea ProtectionArea
        {
            get
            {
                // FeatureFID lookup against WW_PROTECTION_AREA via the inherited Get.
                return FeatureFID == null ? null : Get<ProtectionArea>(Connection, "WW_PROTECTION_AREA", FeatureFID.Value);
            }
        }
        /// <summary>
        ///     Pump To One Relationship
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_PUMP", "FID", "FID_FEATURE")]
        public Pump Pump
        {
            get
            {
                // FeatureFID lookup against WW_PUMP via UtilityFeatureItem.Get.
                return FeatureFID == null ? null : UtilityFeatureItem.Get<Pump>(Connection, "WW_PUMP", FeatureFID.Value);
            }
        }
        /// <summary>
        ///     SepticTank To One Relationship
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_SEPTIC_TANK", "FID", "FID_FEATURE")]
        public SepticTank SepticTank
        {
            get
            {
                // FeatureFID lookup against WW_SEPTIC_TANK via UtilityFeatureItem.Get.
                return FeatureFID == null ? null : UtilityFeatureItem.Get<SepticTank>(Connection, "WW_SEPTIC_TANK", FeatureFID.Value);
            }
        }
        /// <summary>
        ///     WWSite To One Relationship
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_SITE", "FID", "FID_FEATURE")]
        public WWSite Site
        {
            get
            {
                // The property is named Site, but it resolves FeatureFID against WW_SITE as a
                // WWSite.
                return FeatureFID == null ? null : Get<WWSite>(Connection, "WW_SITE", FeatureFID.Value);
            }
        }
        /// <summary>
        ///     SludgeBed To One Relationship
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_SLUDGE_BED", "FID", "FID_FEATURE")]
        public SludgeBed SludgeBed
        {
            get
            {
                // FeatureFID lookup against WW_SLUDGE_BED via the inherited Get.
                return FeatureFID == null ? null : Get<SludgeBed>(Connection, "WW_SLUDGE_BED", FeatureFID.Value);
            }
        }
        /// <summary>
        ///     TreatmentPlant To One Relationship
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_TREATMENT_PLANT", "FID", "FID_FEATURE")]
        public TreatmentPlant TreatmentPlant
        {
            get
            {
                // FeatureFID lookup against WW_TREATMENT_PLANT via UtilityFeatureItem.Get.
                return FeatureFID == null ? null : UtilityFeatureItem.Get<TreatmentPlant>(Connection, "WW_TREATMENT_PLANT", FeatureFID.Value);
            }
        }
        /// <summary>
        ///     Valve To One Relationship
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_VALVE", "FID", "FID_FEATURE")]
        public Valve Valve
        {
            get
            {
                // Last of the FeatureFID getters, against WW_VALVE via UtilityFeatureItem.Get.
                return FeatureFID == null ? null : UtilityFeatureItem.Get<Valve>(Connection, "WW_VALVE", FeatureFID.Value);
            }
        }
        /// <summary>
        ///     InstallerContact To One Relationship
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_INSTALLER")]
        public Contact InstallerContact
        {
            get
            {
                // Installer, maintenance, operator, owner and concessionaire contacts all resolve
                // in WW_CONTACT, each through its own fid column. The same contact can therefore
                // come back from several of these getters.
                return InstallerFID == null ? null : Get<Contact>(Connection, "WW_CONTACT", InstallerFID.Value);
            }
        }
        /// <summary>
        ///     Location To One Relationship
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_LOCATION", "FID", "FID_LOCATION")]
        public Location Location
        {
            get
            {
                // Resolves FID_LOCATION against WW_LOCATION and returns null without a query when
                // that fid is unset.
                return LocationFID == null ? null : Get<Location>(Connection, "WW_LOCATION", LocationFID.Value);
            }
        }
        /// <summary>
        ///     MaintenanceContact To One Relationship
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_MAINTENANCE")]
        public Contact MaintenanceContact
        {
            get
            {
                // Resolves FID_MAINTENANCE as a contact. This is separate from the Maintenances
                // collection.
                return MaintenanceFID == null ? null : Get<Contact>(Connection, "WW_CONTACT", MaintenanceFID.Value);
            }
        }
        /// <summary>
        ///     Manufacturer To One Relationship
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_MANUFACTURER", "FID", "FID_MANUFACTURER")]
        public Manufacturer Manufacturer
        {
            get
            {
                // Resolves FID_MANUFACTURER against WW_MANUFACTURER on every read.
                return ManufacturerFID == null ? null : Get<Manufacturer>(Connection, "WW_MANUFACTURER", ManufacturerFID.Value);
            }
        }
        /// <summary>
        ///     OperatorContact To One Relationship
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_OPERATOR")]
        public Contact OperatorContact
        {
            get
            {
                // Resolves FID_OPERATOR as a contact.
                return OperatorFID == null ? null : Get<Contact>(Connection, "WW_CONTACT", OperatorFID.Value);
            }
        }
        /// <summary>
        ///     OwnerContact To One Relationship
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_OWNER")]
        public Contact OwnerContact
        {
            get
            {
                // Resolves FID_OWNER as a contact.
                return OwnerFID == null ? null : Get<Contact>(Connection, "WW_CONTACT", OwnerFID.Value);
            }
        }
        #endregion

        /// <summary>
        /// Accepts only a class whose name equals WW_MARKER exactly. The ordinal comparison is
        /// case-sensitive, so "Ww_Marker" is rejected. A null featureClass would throw here, since
        /// its Name is read without a check.
        /// </summary>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            return String.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Static check usable before wrapping a feature. Null input returns false after a debug
        /// log instead of throwing. Otherwise the result is true only when the feature's class name
        /// equals WW_MARKER ordinally.
        /// </summary>
        public static bool IsValidFeature(Feature feature)
        {
            if (feature == null)
            {
                // Logged at debug level only, so with debug logging off a null argument leaves no
                // trace.
                logger.Debug("argument is null");
                return false;
            }

            // FID and the feature class are formatted into the message only when debug output is
            // written, so this costs little otherwise.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);

            // FeatureClass.Name is read without a null check, so a feature whose FeatureClass is
            // null would throw rather than return false.
            return String.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// One logger shared by all Marker instances. As the only static field with an initializer,
        /// it is set before any static method uses it, even though it is declared last.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(Marker));


    }
}
