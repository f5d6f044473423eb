/*
 * Wraps one WW_MANHOLE feature as a typed object for the waste-water model. Scalar properties read
 * and write named attributes of the underlying Feature. Child-relation properties load collections
 * of dependent records keyed by this manhole's FID on first use and cache them. Parent-relation
 * properties resolve the stored foreign keys on every read. Inspections are found indirectly
 * through WW_IMPORTED_FEATURE link rows and cached in a list. GetLatestInspection,
 * GetActiveInspection and GetActiveObservations all build on that list, and AssignInspection uses
 * them to move one inspection's observations and link rows to another manhole.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;
using log4net;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// Binds this type to the WW_MANHOLE feature class. IsValidFeatureClass and IsValidFeature
    /// compare against the same name through FEATURE_CLASS_NAME, so the three must stay identical.
    /// </summary>
    [FeatureItem("WW_MANHOLE")]
    public class Manhole : NodeFeature
    {
        #region Logger

        /// <summary>
        /// One logger is shared by all instances; in this type only the static IsValidFeature
        /// writes to it, at debug level.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(Manhole));

        #endregion

        #region Constants

        /// <summary>
        /// The feature class name used by every AttributeValidationRule below and by both validity
        /// checks. Those checks compare ordinally, so the letter case must match exactly.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_MANHOLE";
        /// <summary>
        /// Each attribute constant is passed both to its property's
        /// FeatureAttribute/AttributeValidationRule pair and to Feature.Attributes.Get, so changing
        /// a value changes the column that property touches at run time as well as its metadata.
        /// </summary>
        public const string ATTRIBUTE_BOTTOM_ELEVATION = "BOTTOM_ELEVATION";
        public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";
        public const string ATTRIBUTE_DEPTH = "DEPTH";
        public const string ATTRIBUTE_DIMENSION_1 = "DIMENSION_1";
        public const string ATTRIBUTE_DIMENSION_2 = "DIMENSION_2";
        /// <summary>
        /// The FID_ columns hold foreign keys; the parent-relation properties further down turn
        /// them into loaded records by querying the matching table.
        /// </summary>
        public const string ATTRIBUTE_FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";
        public const string ATTRIBUTE_FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";
        public const string ATTRIBUTE_FID_INSTALLER = "FID_INSTALLER";
        public const string ATTRIBUTE_FID_LOCATION = "FID_LOCATION";
        public const string ATTRIBUTE_FID_MAINTENANCE = "FID_MAINTENANCE";
        public const string ATTRIBUTE_FID_MANUFACTURER = "FID_MANUFACTURER";
        public const string ATTRIBUTE_FID_OPERATOR = "FID_OPERATOR";
        public const string ATTRIBUTE_FID_OWNER = "FID_OWNER";
        public const string ATTRIBUTE_FID_TREATMENT_PLANT = "FID_TREATMENT_PLANT";
        /// <summary>
        /// The ID_ columns hold numeric codes. They are exposed as raw long? values, and this type
        /// performs no lookup or decoding of them.
        /// </summary>
        public const string ATTRIBUTE_ID_ACCESS_AID = "ID_ACCESS_AID";
        public const string ATTRIBUTE_ID_ACCESSIBILITY = "ID_ACCESSIBILITY";
        public const string ATTRIBUTE_ID_ACCURACY = "ID_ACCURACY";
        public const string ATTRIBUTE_ID_BACKWATER_FREQUENCY = "ID_BACKWATER_FREQUENCY";
        public const string ATTRIBUTE_ID_BOTTOM_ACCURACY = "ID_BOTTOM_ACCURACY";
        public const string ATTRIBUTE_ID_CHANNEL_SHAPE = "ID_CHANNEL_SHAPE";
        public const string ATTRIBUTE_ID_COATING_INSIDE = "ID_COATING_INSIDE";
        public const string ATTRIBUTE_ID_COATING_MATERIAL = "ID_COATING_MATERIAL";
        public const string ATTRIBUTE_ID_COATING_OUTSIDE = "ID_COATING_OUTSIDE";
        public const string ATTRIBUTE_ID_DATA_ORIGIN = "ID_DATA_ORIGIN";
        public const string ATTRIBUTE_ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
        public const string ATTRIBUTE_ID_FLOODPLAIN = "ID_FLOODPLAIN";
        public const string ATTRIBUTE_ID_FUNCTION = "ID_FUNCTION";
        public const string ATTRIBUTE_ID_GROUNDWATER = "ID_GROUNDWATER";
        public const string ATTRIBUTE_ID_HEIGHT_ACCURACY = "ID_HEIGHT_ACCURACY";
        public const string ATTRIBUTE_ID_HYDRAULIC_FUNCTION = "ID_HYDRAULIC_FUNCTION";
        public const string ATTRIBUTE_ID_LAYING_TYPE = "ID_LAYING_TYPE";
        public const string ATTRIBUTE_ID_LINING = "ID_LINING";
        public const string ATTRIBUTE_ID_LOWER_MATERIAL = "ID_LOWER_MATERIAL";
        public const string ATTRIBUTE_ID_MANHOLE_SHAPE = "ID_MANHOLE_SHAPE";
        public const string ATTRIBUTE_ID_MANHOLE_TYPE = "ID_MANHOLE_TYPE";
        public const string ATTRIBUTE_ID_MATERIAL = "ID_MATERIAL";
        public const string ATTRIBUTE_ID_MATERIAL_CHANNEL = "ID_MATERIAL_CHANNEL";
        public const string ATTRIBUTE_ID_MATERIAL_ENTRYAID = "ID_MATERIAL_ENTRYAID";
        public const string ATTRIBUTE_ID_MATERIAL_LOWER_PART = "ID_MATERIAL_LOWER_PART";
        public const string ATTRIBUTE_ID_MHOLE_LOWER_PART_SHAPE = "ID_MHOLE_LOWER_PART_SHAPE";
        public const string ATTRIBUTE_ID_MHOLE_LOWER_SHAPE = "ID_MHOLE_LOWER_SHAPE";
        public const string ATTRIBUTE_ID_OWNERSHIP = "ID_OWNERSHIP";
        public const string ATTRIBUTE_ID_SOIL_GROUP = "ID_SOIL_GROUP";
        public const string ATTRIBUTE_ID_TRAFFIC_STATE = "ID_TRAFFIC_STATE";
        public const string ATTRIBUTE_ID_UTILISATION = "ID_UTILISATION";
        public const string ATTRIBUTE_ID_WATER_PROTECTION = "ID_WATER_PROTECTION";
        /// <summary>
        /// The IS_ columns are exposed as bool?, so a database null stays distinguishable from
        /// false for callers.
        /// </summary>
        public const string ATTRIBUTE_IS_CONE = "IS_CONE";
        public const string ATTRIBUTE_IS_COVERPLATE = "IS_COVERPLATE";
        public const string ATTRIBUTE_IS_ENTRYAID = "IS_ENTRYAID";
        public const string ATTRIBUTE_IS_LOWER_PART_CONE = "IS_LOWER_PART_CONE";
        public const string ATTRIBUTE_IS_MEASUREMENT = "IS_MEASUREMENT";
        public const string ATTRIBUTE_IS_PEDESTAL = "IS_PEDESTAL";
        public const string ATTRIBUTE_IS_TRANSFER_MANHOLE = "IS_TRANSFER_MANHOLE";
        public const string ATTRIBUTE_IS_TRANSITION_PLATE = "IS_TRANSITION_PLATE";
        public const string ATTRIBUTE_LISA_GUID = "LISA_GUID";
        public const string ATTRIBUTE_LOWERHEIGHT = "LOWERHEIGHT";
        public const string ATTRIBUTE_LOWERLENGTH = "LOWERLENGTH";
        public const string ATTRIBUTE_LOWERPARTHEIGHT = "LOWERPARTHEIGHT";
        public const string ATTRIBUTE_LOWERPARTLENGTH = "LOWERPARTLENGTH";
        public const string ATTRIBUTE_LOWERPARTWIDTH = "LOWERPARTWIDTH";
        public const string ATTRIBUTE_LOWERWIDTH = "LOWERWIDTH";
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
        public const string ATTRIBUTE_NAME_NUMBER_1 = "NAME_NUMBER_1";
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
        public const string ATTRIBUTE_NR_INPUT_SECTION = "NR_INPUT_SECTION";
        public const string ATTRIBUTE_NR_OUTPUT_SECTION = "NR_OUTPUT_SECTION";
        public const string ATTRIBUTE_NR_STEP_IRONS = "NR_STEP_IRONS";
        public const string ATTRIBUTE_SEQUENCEID = "SEQUENCEID";
        public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";

        #endregion

        #region Constructors

        /// <summary>
        /// Wraps an existing utility point; all attribute reads and writes go through the base
        /// class's Feature. No cache field is filled until a property first asks for it.
        /// </summary>
        public Manhole([NotNull] UtilityPoint utilityPoint) : base(utilityPoint)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns a list of all inspections
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<ManholeInspection> Inspections
        {
            // Lazy getter: the database is queried only while the cache field is null, and every
            // later read returns a wrapper over the same cached list.
            get
            {
                // An empty result still produces a non-null list. A manhole with no inspections
                // therefore does not query again until the cache field is cleared.
                if (inspectionList == null)
                {
                    // Selects WW_INSPECTION rows for which a WW_IMPORTED_FEATURE row links that
                    // inspection (FID_INSPECTION equals the outer row's fid, aliased f) to this
                    // manhole (FID_FEATURE equals :FidManhole). Table and column names are fixed
                    // here rather than taken from constants. Invariant culture keeps the
                    // formatting independent of the user's locale.
                    String whereClause = string.Format(CultureInfo.InvariantCulture,
                        @"exists (
select 1
from {0} i
where i.{1} = f.fid
and i.{2} = :{3})",
                        "WW_IMPORTED_FEATURE",
                        "FID_INSPECTION",
                        "FID_FEATURE",
                        "FidManhole");

                    // The manhole's FID is bound as a parameter whose name matches :FidManhole in
                    // the clause, instead of being pasted into the SQL text. It is declared as a
                    // 32-bit integer input.
                    DataParameter dpIdManhole = new DataParameter("FidManhole",
                                                                  DbDataType.Int32,
                                                                  FID,
                                                                  ParameterDirection.Input);

                    // The inspection feature class is looked up by name on this manhole's
                    // connection each time the cache has to be built.
                    FeatureClass inspectionFeatureClass = Connection.FeatureClasses.Get("WW_INSPECTION");
                    // This local FeatureList has the same name as the cache field and hides it
                    // inside this block. That is why the assignment further down writes
                    // this.inspectionList; the plain name would refer to the FeatureList.
                    FeatureList inspectionList = inspectionFeatureClass.GetFeatures(whereClause, new List<DataParameter> { dpIdManhole });

                    // Capacity is preset to the row count. Rows are wrapped in query order and not
                    // sorted here, which is why GetLatestInspection compares dates itself.
                    List<ManholeInspection> ManholeInspections = new List<ManholeInspection>(inspectionList.Count);
                    foreach (Feature feature in inspectionList)
                    {
                        // Each returned Feature becomes a ManholeInspection wrapper that lives as
                        // long as this cache.
                        ManholeInspections.Add(new ManholeInspection(feature));
                    }

                    // Stores the wrapped list in the field, so the block above runs at most once
                    // per cache lifetime.
                    this.inspectionList = ManholeInspections;
                }

                // Outside the block the name refers to the field again. Callers get a read-only
                // view and cannot add or remove items, but the view wraps the same cached list.
                return inspectionList.AsReadOnly();
            }
        }

        /// <summary>
        /// Marked obsolete with the error flag set, so any code that still names this property
        /// fails to compile. It only forwards to ConstructionParts and shares that property's
        /// cache.
        /// </summary>
        [NotNull]
        [Obsolete("Use ConstructionParts instead", true)]
        [CLSCompliant(false)]
        public FeatureItemCollection<ConstructionPart> ConstructionPartList
        {
            get { return ConstructionParts; }
        }

        #endregion

        #region Attribute Properties

        /// <summary>
        /// Nullable double attribute: the getter yields null for a database null, and
        /// SetNullableValue writes null back when the value is empty, so null round-trips in both
        /// directions.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_BOTTOM_ELEVATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_BOTTOM_ELEVATION)]
        public double? BottomElevation
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_BOTTOM_ELEVATION).ValueNullableDouble; }
            set { SetNullableValue(ATTRIBUTE_BOTTOM_ELEVATION, value); }
        }

        /// <summary>
        /// Same nullable pattern for a date-time column; no time-zone or date-only adjustment
        /// happens in this wrapper.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DATE_CREATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_CREATION)]
        public DateTime? DateCreation
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION).ValueNullableDateTime; }
            set { SetNullableValue(ATTRIBUTE_DATE_CREATION, value); }
        }

        /// <summary>
        /// Depth is stored independently of BottomElevation. Nothing in this type derives one from
        /// the other, so callers that change one must keep the other consistent themselves.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DEPTH)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DEPTH)]
        public double? Depth
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_DEPTH).ValueNullableDouble; }
            set { SetNullableValue(ATTRIBUTE_DEPTH, value); }
        }

        /// <summary>
        /// Dimension1 and Dimension2 are two plain numeric columns; no unit conversion or
        /// shape-dependent meaning is applied here.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DIMENSION_1)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DIMENSION_1)]
        public double? Dimension1
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1).ValueNullableDouble; }
            set { SetNullableValue(ATTRIBUTE_DIMENSION_1, value); }
        }

        [FeatureAttribute(ATTRIBUTE_DIMENSION_2)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DIMENSION_2)]
        public double? Dimension2
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2).ValueNullableDouble; }
            set { SetNullableValue(ATTRIBUTE_DIMENSION_2, value); }
        }

        /// <summary>
        /// Foreign key of the concessionaire contact. ConcessionaireContact resolves it against
        /// WW_CONTACT; setting it to null makes that property return null without a query.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_CONCESSIONAIRE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CONCESSIONAIRE)]
        public long? ConcessionaireFID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_FID_CONCESSIONAIRE, value); }
        }

        /// <summary>
        /// Resolved by EnvParameters against WW_ENV_PARAMETERS each time that property is read.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_ENV_PARAMETERS)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_ENV_PARAMETERS)]
        public long? EnvParametersFID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_FID_ENV_PARAMETERS).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_FID_ENV_PARAMETERS, value); }
        }

        /// <summary>
        /// InstallerFID, MaintenanceFID, OperatorFID and OwnerFID also point into WW_CONTACT; only
        /// the column differs, and each has its own parent property below.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_INSTALLER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_INSTALLER)]
        public long? InstallerFID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_FID_INSTALLER, value); }
        }

        /// <summary>
        /// Resolved by Location against WW_LOCATION; changing this key changes what the next
        /// Location read returns, since nothing is cached there.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_LOCATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_LOCATION)]
        public long? LocationFID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_FID_LOCATION, value); }
        }

        [FeatureAttribute(ATTRIBUTE_FID_MAINTENANCE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MAINTENANCE)]
        public long? MaintenanceFID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_FID_MAINTENANCE, value); }
        }

        /// <summary>
        /// Resolved by Manufacturer against WW_MANUFACTURER.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_MANUFACTURER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MANUFACTURER)]
        public long? ManufacturerFID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_FID_MANUFACTURER).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_FID_MANUFACTURER, value); }
        }

        [FeatureAttribute(ATTRIBUTE_FID_OPERATOR)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OPERATOR)]
        public long? OperatorFID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_FID_OPERATOR, value); }
        }

        [FeatureAttribute(ATTRIBUTE_FID_OWNER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OWNER)]
        public long? OwnerFID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_FID_OWNER).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_FID_OWNER, value); }
        }

        /// <summary>
        /// Resolved by TreatmentPlant, which loads through UtilityFeatureItem rather than
        /// FeatureItem.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_TREATMENT_PLANT)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_TREATMENT_PLANT)]
        public long? TreatmentPlantFID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_FID_TREATMENT_PLANT).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_FID_TREATMENT_PLANT, value); }
        }

        /// <summary>
        /// Code attribute read as ValueNullableLong and written through SetNullableValue. The
        /// allowed codes are not enforced in this getter or setter; only the validation rule
        /// attribute on the property names them.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_ACCESS_AID)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_ACCESS_AID)]
        public long? AccessAidID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_ID_ACCESS_AID).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_ID_ACCESS_AID, value); }
        }

        [FeatureAttribute(ATTRIBUTE_ID_ACCESSIBILITY)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_ACCESSIBILITY)]
        public long? AccessibilityID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_ID_ACCESSIBILITY).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_ID_ACCESSIBILITY, value); }
        }

        [FeatureAttribute(ATTRIBUTE_ID_ACCURACY)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_ACCURACY)]
        public long? AccuracyID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_ID_ACCURACY).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_ID_ACCURACY, value); }
        }

        [FeatureAttribute(ATTRIBUTE_ID_BACKWATER_FREQUENCY)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_BACKWATER_FREQUENCY)]
        public long? BackwaterFrequencyID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_ID_BACKWATER_FREQUENCY).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_ID_BACKWATER_FREQUENCY, value); }
        }

        [FeatureAttribute(ATTRIBUTE_ID_BOTTOM_ACCURACY)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_BOTTOM_ACCURACY)]
        public long? BottomAccuracyID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_ID_BOTTOM_ACCURACY).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_ID_BOTTOM_ACCURACY, value); }
        }

        [FeatureAttribute(ATTRIBUTE_ID_CHANNEL_SHAPE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_CHANNEL_SHAPE)]
        public long? ChannelShapeID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_ID_CHANNEL_SHAPE).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_ID_CHANNEL_SHAPE, value); }
        }

        [FeatureAttribute(ATTRIBUTE_ID_COATING_INSIDE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_COATING_INSIDE)]
        public long? CoatingInsideID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_ID_COATING_INSIDE).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_ID_COATING_INSIDE, value); }
        }

        [FeatureAttribute(ATTRIBUTE_ID_COATING_MATERIAL)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_COATING_MATERIAL)]
        public long? CoatingMaterialID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_ID_COATING_MATERIAL).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_ID_COATING_MATERIAL, value); }
        }

        [FeatureAttribute(ATTRIBUTE_ID_COATING_OUTSIDE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_COATING_OUTSIDE)]
        public long? CoatingOutsideID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_ID_COATING_OUTSIDE).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_ID_COATING_OUTSIDE, value); }
        }

        /// <summary>
        /// Same raw-code pattern as the other ID_ properties; a null means no code is set.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_DATA_ORIGIN)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_DATA_ORIGIN)]
        public long? DataOriginID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_ID_DATA_ORIGIN).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_ID_DATA_ORIGIN, value); }
        }

        [FeatureAttribute(ATTRIBUTE_ID_DISPOSITION_STATE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_DISPOSITION_STATE)]
        public long? DispositionStateID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_ID_DISPOSITION_STATE, value); }
        }

        [FeatureAttribute(ATTRIBUTE_ID_FLOODPLAIN)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_FLOODPLAIN)]
        public long? FloodplainID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_ID_FLOODPLAIN).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_ID_FLOODPLAIN, value); }
        }

        [FeatureAttribute(ATTRIBUTE_ID_FUNCTION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_FUNCTION)]
        public long? FunctionID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_ID_FUNCTION).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_ID_FUNCTION, value); }
        }

        [FeatureAttribute(ATTRIBUTE_ID_GROUNDWATER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_GROUNDWATER)]
        public long? GroundwaterID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_ID_GROUNDWATER).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_ID_GROUNDWATER, value); }
        }

        [FeatureAttribute(ATTRIBUTE_ID_HEIGHT_ACCURACY)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_HEIGHT_ACCURACY)]
        public long? HeightAccuracyID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_ID_HEIGHT_ACCURACY).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_ID_HEIGHT_ACCURACY, value); }
        }

        [FeatureAttribute(ATTRIBUTE_ID_HYDRAULIC_FUNCTION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_HYDRAULIC_FUNCTION)]
        public long? HydraulicFunctionID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_ID_HYDRAULIC_FUNCTION).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_ID_HYDRAULIC_FUNCTION, value); }
        }

        [FeatureAttribute(ATTRIBUTE_ID_LAYING_TYPE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_LAYING_TYPE)]
        public long? LayingTypeID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_ID_LAYING_TYPE).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_ID_LAYING_TYPE, value); }
        }

        [FeatureAttribute(ATTRIBUTE_ID_LINING)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_LINING)]
        public long? LiningID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_ID_LINING).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_ID_LINING, value); }
        }

        [FeatureAttribute(ATTRIBUTE_ID_LOWER_MATERIAL)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_LOWER_MATERIAL)]
        public long? LowerMaterialID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_ID_LOWER_MATERIAL).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_ID_LOWER_MATERIAL, value); }
        }

        /// <summary>
        /// Shape and type codes for the manhole body; the lower-part shape codes further down are
        /// separate columns.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_MANHOLE_SHAPE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_MANHOLE_SHAPE)]
        public long? ManholeShapeID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_ID_MANHOLE_SHAPE).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_ID_MANHOLE_SHAPE, value); }
        }

        [FeatureAttribute(ATTRIBUTE_ID_MANHOLE_TYPE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_MANHOLE_TYPE)]
        public long? ManholeTypeID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_ID_MANHOLE_TYPE).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_ID_MANHOLE_TYPE, value); }
        }

        [FeatureAttribute(ATTRIBUTE_ID_MATERIAL)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_MATERIAL)]
        public long? MaterialID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_ID_MATERIAL, value); }
        }

        [FeatureAttribute(ATTRIBUTE_ID_MATERIAL_CHANNEL)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_MATERIAL_CHANNEL)]
        public long? MaterialChannelID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL_CHANNEL).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_ID_MATERIAL_CHANNEL, value); }
        }

        [FeatureAttribute(ATTRIBUTE_ID_MATERIAL_ENTRYAID)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_MATERIAL_ENTRYAID)]
        public long? MaterialEntryAidID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL_ENTRYAID).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_ID_MATERIAL_ENTRYAID, value); }
        }

        [FeatureAttribute(ATTRIBUTE_ID_MATERIAL_LOWER_PART)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_MATERIAL_LOWER_PART)]
        public long? MaterialLowerPartID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL_LOWER_PART).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_ID_MATERIAL_LOWER_PART, value); }
        }

        [FeatureAttribute(ATTRIBUTE_ID_MHOLE_LOWER_PART_SHAPE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_MHOLE_LOWER_PART_SHAPE)]
        public long? MholeLowerPartShapeID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_ID_MHOLE_LOWER_PART_SHAPE).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_ID_MHOLE_LOWER_PART_SHAPE, value); }
        }

        [FeatureAttribute(ATTRIBUTE_ID_MHOLE_LOWER_SHAPE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_MHOLE_LOWER_SHAPE)]
        public long? MholeLowerShapeID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_ID_MHOLE_LOWER_SHAPE).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_ID_MHOLE_LOWER_SHAPE, value); }
        }

        [FeatureAttribute(ATTRIBUTE_ID_OWNERSHIP)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_OWNERSHIP)]
        public long? OwnershipID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_ID_OWNERSHIP).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_ID_OWNERSHIP, value); }
        }

        [FeatureAttribute(ATTRIBUTE_ID_SOIL_GROUP)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_SOIL_GROUP)]
        public long? SoilGroupID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_ID_SOIL_GROUP).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_ID_SOIL_GROUP, value); }
        }

        [FeatureAttribute(ATTRIBUTE_ID_TRAFFIC_STATE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_TRAFFIC_STATE)]
        public long? TrafficStateID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_ID_TRAFFIC_STATE).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_ID_TRAFFIC_STATE, value); }
        }

        [FeatureAttribute(ATTRIBUTE_ID_UTILISATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_UTILISATION)]
        public long? UtilisationID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_ID_UTILISATION).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_ID_UTILISATION, value); }
        }

        [FeatureAttribute(ATTRIBUTE_ID_WATER_PROTECTION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_WATER_PROTECTION)]
        public long? WaterProtectionID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_ID_WATER_PROTECTION).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_ID_WATER_PROTECTION, value); }
        }

        /// <summary>
        /// Flag attribute read as bool?. A database null comes back as null, not false, so callers
        /// must decide how to treat an unknown flag.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_IS_CONE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_CONE)]
        public bool? IsCone
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_IS_CONE).ValueNullableBool; }
            set { SetNullableValue(ATTRIBUTE_IS_CONE, value); }
        }

        [FeatureAttribute(ATTRIBUTE_IS_COVERPLATE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_COVERPLATE)]
        public bool? IsCoverPlate
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_IS_COVERPLATE).ValueNullableBool; }
            set { SetNullableValue(ATTRIBUTE_IS_COVERPLATE, value); }
        }

        [FeatureAttribute(ATTRIBUTE_IS_ENTRYAID)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_ENTRYAID)]
        public bool? IsEntryaid
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_IS_ENTRYAID).ValueNullableBool; }
            set { SetNullableValue(ATTRIBUTE_IS_ENTRYAID, value); }
        }

        [FeatureAttribute(ATTRIBUTE_IS_LOWER_PART_CONE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_LOWER_PART_CONE)]
        public bool? IsLowerPartCone
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_IS_LOWER_PART_CONE).ValueNullableBool; }
            set { SetNullableValue(ATTRIBUTE_IS_LOWER_PART_CONE, value); }
        }

        [FeatureAttribute(ATTRIBUTE_IS_MEASUREMENT)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_MEASUREMENT)]
        public bool? IsMeasurement
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_IS_MEASUREMENT).ValueNullableBool; }
            set { SetNullableValue(ATTRIBUTE_IS_MEASUREMENT, value); }
        }

        [FeatureAttribute(ATTRIBUTE_IS_PEDESTAL)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_PEDESTAL)]
        public bool? IsPedestal
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_IS_PEDESTAL).ValueNullableBool; }
            set { SetNullableValue(ATTRIBUTE_IS_PEDESTAL, value); }
        }

        [FeatureAttribute(ATTRIBUTE_IS_TRANSFER_MANHOLE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_TRANSFER_MANHOLE)]
        public bool? IsTransferManhole
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_IS_TRANSFER_MANHOLE).ValueNullableBool; }
            set { SetNullableValue(ATTRIBUTE_IS_TRANSFER_MANHOLE, value); }
        }

        [FeatureAttribute(ATTRIBUTE_IS_TRANSITION_PLATE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_TRANSITION_PLATE)]
        public bool? IsTransitionPlate
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_IS_TRANSITION_PLATE).ValueNullableBool; }
            set { SetNullableValue(ATTRIBUTE_IS_TRANSITION_PLATE, value); }
        }

        /// <summary>
        /// Text attributes are read through GetTextValue, which returns an empty string for a
        /// database null. Writing null or an empty string stores an empty string.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_LISA_GUID)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_LISA_GUID)]
        public string LisaGuid
        {
            get { return GetTextValue(ATTRIBUTE_LISA_GUID); }
            set { SetTextValue(ATTRIBUTE_LISA_GUID, value); }
        }

        /// <summary>
        /// LowerHeight, LowerLength and LowerWidth here, and the LOWERPART variants after them, are
        /// six separate columns with no shared or derived logic.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_LOWERHEIGHT)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_LOWERHEIGHT)]
        public double? LowerHeight
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_LOWERHEIGHT).ValueNullableDouble; }
            set { SetNullableValue(ATTRIBUTE_LOWERHEIGHT, value); }
        }

        [FeatureAttribute(ATTRIBUTE_LOWERLENGTH)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_LOWERLENGTH)]
        public double? LowerLength
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_LOWERLENGTH).ValueNullableDouble; }
            set { SetNullableValue(ATTRIBUTE_LOWERLENGTH, value); }
        }

        [FeatureAttribute(ATTRIBUTE_LOWERPARTHEIGHT)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_LOWERPARTHEIGHT)]
        public double? LowerPartHeight
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_LOWERPARTHEIGHT).ValueNullableDouble; }
            set { SetNullableValue(ATTRIBUTE_LOWERPARTHEIGHT, value); }
        }

        [FeatureAttribute(ATTRIBUTE_LOWERPARTLENGTH)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_LOWERPARTLENGTH)]
        public double? LowerPartLength
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_LOWERPARTLENGTH).ValueNullableDouble; }
            set { SetNullableValue(ATTRIBUTE_LOWERPARTLENGTH, value); }
        }

        [FeatureAttribute(ATTRIBUTE_LOWERPARTWIDTH)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_LOWERPARTWIDTH)]
        public double? LowerPartWidth
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_LOWERPARTWIDTH).ValueNullableDouble; }
            set { SetNullableValue(ATTRIBUTE_LOWERPARTWIDTH, value); }
        }

        [FeatureAttribute(ATTRIBUTE_LOWERWIDTH)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_LOWERWIDTH)]
        public double? LowerWidth
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_LOWERWIDTH).ValueNullableDouble; }
            set { SetNullableValue(ATTRIBUTE_LOWERWIDTH, value); }
        }

        /// <summary>
        /// NameNumber and NameNumber1 are independent text columns; nothing in this type keeps them
        /// in step.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
        public string NameNumber
        {
            get { return GetTextValue(ATTRIBUTE_NAME_NUMBER); }
            set { SetTextValue(ATTRIBUTE_NAME_NUMBER, value); }
        }

        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER_1)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER_1)]
        public string NameNumber1
        {
            get { return GetTextValue(ATTRIBUTE_NAME_NUMBER_1); }
            set { SetTextValue(ATTRIBUTE_NAME_NUMBER_1, value); }
        }

        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
        public string Narrative
        {
            get { return GetTextValue(ATTRIBUTE_NARRATIVE); }
            set { SetTextValue(ATTRIBUTE_NARRATIVE, value); }
        }

        /// <summary>
        /// NrInputSection and NrOutputSection are stored values. They are not computed from the
        /// input and output collections below, and setting them does not change those collections.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_NR_INPUT_SECTION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NR_INPUT_SECTION)]
        public long? NrInputSection
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_NR_INPUT_SECTION).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_NR_INPUT_SECTION, value); }
        }

        [FeatureAttribute(ATTRIBUTE_NR_OUTPUT_SECTION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NR_OUTPUT_SECTION)]
        public long? NrOutputSection
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_NR_OUTPUT_SECTION).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_NR_OUTPUT_SECTION, value); }
        }

        /// <summary>
        /// Stored count read as long?; no range check happens in the getter or setter.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_NR_STEP_IRONS)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NR_STEP_IRONS)]
        public long? NrStepIrons
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_NR_STEP_IRONS).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_NR_STEP_IRONS, value); }
        }

        /// <summary>
        /// SequenceID is a plain stored number; nothing in this type assigns or increments it.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_SEQUENCEID)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SEQUENCEID)]
        public long? SequenceID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_SEQUENCEID).ValueNullableLong; }
            set { SetNullableValue(ATTRIBUTE_SEQUENCEID, value); }
        }

        /// <summary>
        /// A free-text column, handled by the text helpers rather than as a bool? like the IS_
        /// flags.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_USER_FLAG)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_USER_FLAG)]
        public string UserFlag
        {
            get { return GetTextValue(ATTRIBUTE_USER_FLAG); }
            set { SetTextValue(ATTRIBUTE_USER_FLAG, value); }
        }

        #endregion

        #region Child Relations

        /// <summary>
        /// On first access in memory mode, an empty collection bound to the connection is created
        /// without a query. Otherwise FeatureItem.Get receives the child table, the foreign-key
        /// column FID_MANHOLE and this FID. The result is cached in its field until that field is
        /// cleared, and every child relation below follows the same shape with its own table and
        /// column.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_CONSTRUCTION_PART", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<ConstructionPart> ConstructionParts
        {
            get
            {
                if (collectionConstructionParts == null)
                {
                    // IsMemoryMode is consulted only when the cache is empty. A collection created
                    // empty in memory mode stays cached even if the mode later changes, until the
                    // field is cleared.
                    collectionConstructionParts = IsMemoryMode
                        ? new FeatureItemCollection<ConstructionPart>(Connection)
                        : FeatureItem.Get<ConstructionPart, FeatureItemCollection<ConstructionPart>>(Connection, "WW_CONSTRUCTION_PART", "FID_MANHOLE", FID);
                }

                return collectionConstructionParts;
            }
        }

        /// <summary>
        /// Covers1 and Covers2 both read WW_COVER. Covers1 matches on FID_FEATURE_1 and Covers2 on
        /// FID_FEATURE_2, so a cover that references this manhole in both columns appears in both
        /// collections.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_COVER", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Cover> Covers1
        {
            get
            {
                if (collectionCovers1 == null)
                {
                    collectionCovers1 = IsMemoryMode
                        ? new FeatureItemCollection<Cover>(Connection)
                        : FeatureItem.Get<Cover, FeatureItemCollection<Cover>>(Connection, "WW_COVER", "FID_FEATURE_1", FID);
                }

                return collectionCovers1;
            }
        }

        /// <summary>
        /// Kept in its own cache field so that it is never mixed with Covers1.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_COVER", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Cover> Covers2
        {
            get
            {
                if (collectionCovers2 == null)
                {
                    collectionCovers2 = IsMemoryMode
                        ? new FeatureItemCollection<Cover>(Connection)
                        : FeatureItem.Get<Cover, FeatureItemCollection<Cover>>(Connection, "WW_COVER", "FID_FEATURE_2", FID);
                }

                return collectionCovers2;
            }
        }

        /// <summary>
        /// Input/output pairs query the same table twice, once on FID_INPUT_MANHOLE and once on
        /// FID_OUTPUT_MANHOLE, each with its own cache field. The same split is used for outfalls,
        /// pumps and valves.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_HYD_DISCHARGE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<HydDischarge> InputHydDischarges
        {
            get
            {
                if (collectionInputHydDischarges == null)
                {
                    collectionInputHydDischarges = IsMemoryMode
                        ? new FeatureItemCollection<HydDischarge>(Connection)
                        : FeatureItem.Get<HydDischarge, FeatureItemCollection<HydDischarge>>(Connection, "WW_HYD_DISCHARGE", "FID_INPUT_MANHOLE", FID);
                }

                return collectionInputHydDischarges;
            }
        }

        /// <summary>
        /// Output side of the discharge pair, matched on FID_OUTPUT_MANHOLE.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_HYD_DISCHARGE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<HydDischarge> OutputHydDischarges
        {
            get
            {
                if (collectionOutputHydDischarges == null)
                {
                    collectionOutputHydDischarges = IsMemoryMode
                        ? new FeatureItemCollection<HydDischarge>(Connection)
                        : FeatureItem.Get<HydDischarge, FeatureItemCollection<HydDischarge>>(Connection, "WW_HYD_DISCHARGE", "FID_OUTPUT_MANHOLE", FID);
                }

                return collectionOutputHydDischarges;
            }
        }

        /// <summary>
        /// Keyed on the generic FID_FEATURE column rather than a manhole-specific one, as are
        /// storage sites, imported features, maintenances and markers.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_HYD_FREE_OUTFALL", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<HydFreeOutfall> HydFreeOutfalls
        {
            get
            {
                if (collectionHydFreeOutfalls == null)
                {
                    collectionHydFreeOutfalls = IsMemoryMode
                        ? new FeatureItemCollection<HydFreeOutfall>(Connection)
                        : FeatureItem.Get<HydFreeOutfall, FeatureItemCollection<HydFreeOutfall>>(Connection, "WW_HYD_FREE_OUTFALL", "FID_FEATURE", FID);
                }

                return collectionHydFreeOutfalls;
            }
        }

        /// <summary>
        /// Hydraulic manhole records, matched on FID_MANHOLE.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_HYD_MANHOLE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<HydManhole> HydManholes
        {
            get
            {
                if (collectionHydManholes == null)
                {
                    collectionHydManholes = IsMemoryMode
                        ? new FeatureItemCollection<HydManhole>(Connection)
                        : FeatureItem.Get<HydManhole, FeatureItemCollection<HydManhole>>(Connection, "WW_HYD_MANHOLE", "FID_MANHOLE", FID);
                }

                return collectionHydManholes;
            }
        }

        /// <summary>
        /// Input side of the outfall pair; OutputHydOutfalls reads the same table on
        /// FID_OUTPUT_MANHOLE.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_HYD_OUTFALL", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<HydOutfall> InputHydOutfalls
        {
            get
            {
                if (collectionInputHydOutfalls == null)
                {
                    collectionInputHydOutfalls = IsMemoryMode
                        ? new FeatureItemCollection<HydOutfall>(Connection)
                        : FeatureItem.Get<HydOutfall, FeatureItemCollection<HydOutfall>>(Connection, "WW_HYD_OUTFALL", "FID_INPUT_MANHOLE", FID);
                }

                return collectionInputHydOutfalls;
            }
        }

        [NotNull]
        [ChildRelation("WW_HYD_OUTFALL", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<HydOutfall> OutputHydOutfalls
        {
            get
            {
                if (collectionOutputHydOutfalls == null)
                {
                    collectionOutputHydOutfalls = IsMemoryMode
                        ? new FeatureItemCollection<HydOutfall>(Connection)
                        : FeatureItem.Get<HydOutfall, FeatureItemCollection<HydOutfall>>(Connection, "WW_HYD_OUTFALL", "FID_OUTPUT_MANHOLE", FID);
                }

                return collectionOutputHydOutfalls;
            }
        }

        /// <summary>
        /// Pumps follow the same input/output split on WW_HYD_PUMP.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_HYD_PUMP", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<HydPump> InputHydPumps
        {
            get
            {
                if (collectionInputHydPumps == null)
                {
                    collectionInputHydPumps = IsMemoryMode
                        ? new FeatureItemCollection<HydPump>(Connection)
                        : FeatureItem.Get<HydPump, FeatureItemCollection<HydPump>>(Connection, "WW_HYD_PUMP", "FID_INPUT_MANHOLE", FID);
                }

                return collectionInputHydPumps;
            }
        }

        [NotNull]
        [ChildRelation("WW_HYD_PUMP", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<HydPump> OutputHydPumps
        {
            get
            {
                if (collectionOutputHydPumps == null)
                {
                    collectionOutputHydPumps = IsMemoryMode
                        ? new FeatureItemCollection<HydPump>(Connection)
                        : FeatureItem.Get<HydPump, FeatureItemCollection<HydPump>>(Connection, "WW_HYD_PUMP", "FID_OUTPUT_MANHOLE", FID);
                }

                return collectionOutputHydPumps;
            }
        }

        [NotNull]
        [ChildRelation("WW_HYD_STORAGE_SITE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<HydStorageSite> HydStorageSites
        {
            get
            {
                if (collectionHydStorageSites == null)
                {
                    collectionHydStorageSites = IsMemoryMode
                        ? new FeatureItemCollection<HydStorageSite>(Connection)
                        : FeatureItem.Get<HydStorageSite, FeatureItemCollection<HydStorageSite>>(Connection, "WW_HYD_STORAGE_SITE", "FID_FEATURE", FID);
                }

                return collectionHydStorageSites;
            }
        }

        /// <summary>
        /// Valves follow the same input/output split on WW_HYD_VALVE.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_HYD_VALVE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<HydValve> InputHydValves
        {
            get
            {
                if (collectionInputHydValves == null)
                {
                    collectionInputHydValves = IsMemoryMode
                        ? new FeatureItemCollection<HydValve>(Connection)
                        : FeatureItem.Get<HydValve, FeatureItemCollection<HydValve>>(Connection, "WW_HYD_VALVE", "FID_INPUT_MANHOLE", FID);
                }

                return collectionInputHydValves;
            }
        }

        [NotNull]
        [ChildRelation("WW_HYD_VALVE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<HydValve> OutputHydValves
        {
            get
            {
                if (collectionOutputHydValves == null)
                {
                    collectionOutputHydValves = IsMemoryMode
                        ? new FeatureItemCollection<HydValve>(Connection)
                        : FeatureItem.Get<HydValve, FeatureItemCollection<HydValve>>(Connection, "WW_HYD_VALVE", "FID_OUTPUT_MANHOLE", FID);
                }

                return collectionOutputHydValves;
            }
        }

        /// <summary>
        /// Link rows between this manhole and imported inspections, matched on FID_FEATURE. The
        /// Inspections SQL joins the same table, and AssignInspection walks this collection to
        /// redirect the rows of one inspection.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_IMPORTED_FEATURE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<ImportedFeature> ImportedFeatures
        {
            get
            {
                if (collectionImportedFeatures == null)
                {
                    collectionImportedFeatures = IsMemoryMode
                        ? new FeatureItemCollection<ImportedFeature>(Connection)
                        : FeatureItem.Get<ImportedFeature, FeatureItemCollection<ImportedFeature>>(Connection, "WW_IMPORTED_FEATURE", "FID_FEATURE", FID);
                }

                return collectionImportedFeatures;
            }
        }

        [NotNull]
        [ChildRelation("WW_MAINTENANCE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Maintenance> Maintenances
        {
            get
            {
                if (collectionMaintenances == null)
                {
                    collectionMaintenances = IsMemoryMode
                        ? new FeatureItemCollection<Maintenance>(Connection)
                        : FeatureItem.Get<Maintenance, FeatureItemCollection<Maintenance>>(Connection, "WW_MAINTENANCE", "FID_FEATURE", FID);
                }

                return collectionMaintenances;
            }
        }

        /// <summary>
        /// Classification records matched on FID_MANHOLE, cached like the others.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_MANHOLE_CLASSIFICATION", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<ManholeClassification> ManholeClassifications
        {
            get
            {
                if (collectionManholeClassifications == null)
                {
                    collectionManholeClassifications = IsMemoryMode
                        ? new FeatureItemCollection<ManholeClassification>(Connection)
                        : FeatureItem.Get<ManholeClassification, FeatureItemCollection<ManholeClassification>>(Connection, "WW_MANHOLE_CLASSIFICATION", "FID_MANHOLE", FID);
                }

                return collectionManholeClassifications;
            }
        }

        [NotNull]
        [ChildRelation("WW_MANHOLE_COMPUTATION", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<ManholeComputation> ManholeComputations
        {
            get
            {
                if (collectionManholeComputations == null)
                {
                    collectionManholeComputations = IsMemoryMode
                        ? new FeatureItemCollection<ManholeComputation>(Connection)
                        : FeatureItem.Get<ManholeComputation, FeatureItemCollection<ManholeComputation>>(Connection, "WW_MANHOLE_COMPUTATION", "FID_MANHOLE", FID);
                }

                return collectionManholeComputations;
            }
        }

        /// <summary>
        /// Keyed on the manhole itself. GetActiveObservations and AssignInspection reach
        /// observations through each inspection's ManholeObservations instead of this collection.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_MANHOLE_OBSERVE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<ManholeObservation> ManholeObservations
        {
            get
            {
                if (collectionManholeObservations == null)
                {
                    collectionManholeObservations = IsMemoryMode
                        ? new FeatureItemCollection<ManholeObservation>(Connection)
                        : FeatureItem.Get<ManholeObservation, FeatureItemCollection<ManholeObservation>>(Connection, "WW_MANHOLE_OBSERVE", "FID_MANHOLE", FID);
                }

                return collectionManholeObservations;
            }
        }

        /// <summary>
        /// Rehabilitation records matched on FID_MANHOLE.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_MANHOLE_REHABILITATION", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<ManholeRehabilitation> ManholeRehabilitations
        {
            get
            {
                if (collectionManholeRehabilitations == null)
                {
                    collectionManholeRehabilitations = IsMemoryMode
                        ? new FeatureItemCollection<ManholeRehabilitation>(Connection)
                        : FeatureItem.Get<ManholeRehabilitation, FeatureItemCollection<ManholeRehabilitation>>(Connection, "WW_MANHOLE_REHABILITATION", "FID_MANHOLE", FID);
                }

                return collectionManholeRehabilitations;
            }
        }

        [NotNull]
        [ChildRelation("WW_MARKER", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Marker> Markers
        {
            get
            {
                if (collectionMarkers == null)
                {
                    collectionMarkers = IsMemoryMode
                        ? new FeatureItemCollection<Marker>(Connection)
                        : FeatureItem.Get<Marker, FeatureItemCollection<Marker>>(Connection, "WW_MARKER", "FID_FEATURE", FID);
                }

                return collectionMarkers;
            }
        }

        /// <summary>
        /// Drainage areas matched on FID_END_POINT_ATTR, the only child relation here that uses
        /// that column.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SUB_DRAIN_AREA", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<SubDrainArea> SubDrainAreas
        {
            get
            {
                if (collectionSubDrainAreas == null)
                {
                    collectionSubDrainAreas = IsMemoryMode
                        ? new FeatureItemCollection<SubDrainArea>(Connection)
                        : FeatureItem.Get<SubDrainArea, FeatureItemCollection<SubDrainArea>>(Connection, "WW_SUB_DRAIN_AREA", "FID_END_POINT_ATTR", FID);
                }

                return collectionSubDrainAreas;
            }
        }

        #endregion

        #region Parent Relations

        /// <summary>
        /// Parent lookups are not cached: each read issues a Get for the stored key, and a null key
        /// returns null without touching the connection.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_CONCESSIONAIRE")]
        public Contact ConcessionaireContact
        {
            // Uses ConcessionaireFID.Value only after HasValue has been checked, so a null key
            // never reaches the call.
            get { return ConcessionaireFID.HasValue ? FeatureItem.Get<Contact>(Connection, "WW_CONTACT", ConcessionaireFID.Value) : null; }
        }

        [CanBeNull]
        [ParentRelation("WW_ENV_PARAMETERS", "FID", "FID_ENV_PARAMETERS")]
        public EnvParameters EnvParameters
        {
            // Same uncached pattern against WW_ENV_PARAMETERS.
            get { return EnvParametersFID.HasValue ? FeatureItem.Get<EnvParameters>(Connection, "WW_ENV_PARAMETERS", EnvParametersFID.Value) : null; }
        }

        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_INSTALLER")]
        public Contact InstallerContact
        {
            // Installer, maintenance, operator and owner contacts all read WW_CONTACT, each from
            // its own key column.
            get { return InstallerFID.HasValue ? FeatureItem.Get<Contact>(Connection, "WW_CONTACT", InstallerFID.Value) : null; }
        }

        [CanBeNull]
        [ParentRelation("WW_LOCATION", "FID", "FID_LOCATION")]
        public Location Location
        {
            get { return LocationFID.HasValue ? FeatureItem.Get<Location>(Connection, "WW_LOCATION", LocationFID.Value) : null; }
        }

        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_MAINTENANCE")]
        public Contact MaintenanceContact
        {
            get { return MaintenanceFID.HasValue ? FeatureItem.Get<Contact>(Connection, "WW_CONTACT", MaintenanceFID.Value) : null; }
        }

        [CanBeNull]
        [ParentRelation("WW_MANUFACTURER", "FID", "FID_MANUFACTURER")]
        public Manufacturer Manufacturer
        {
            get { return ManufacturerFID.HasValue ? FeatureItem.Get<Manufacturer>(Connection, "WW_MANUFACTURER", ManufacturerFID.Value) : null; }
        }

        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_OPERATOR")]
        public Contact OperatorContact
        {
            get { return OperatorFID.HasValue ? FeatureItem.Get<Contact>(Connection, "WW_CONTACT", OperatorFID.Value) : null; }
        }

        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_OWNER")]
        public Contact OwnerContact
        {
            get { return OwnerFID.HasValue ? FeatureItem.Get<Contact>(Connection, "WW_CONTACT", OwnerFID.Value) : null; }
        }

        [CanBeNull]
        [ParentRelation("WW_TREATMENT_PLANT", "FID", "FID_TREATMENT_PLANT")]
        public TreatmentPlant TreatmentPlant
        {
            // Loads through UtilityFeatureItem.Get instead of FeatureItem.Get. Like the other
            // parent lookups, it runs again on every read.
            get { return TreatmentPlantFID.HasValue ? UtilityFeatureItem.Get<TreatmentPlant>(Connection, "WW_TREATMENT_PLANT", TreatmentPlantFID.Value) : null; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the latest inspection.
        /// </summary>
        /// <returns></returns>
        [CanBeNull]
        public ManholeInspection GetLatestInspection()
        {
            // Holds the best candidate seen so far. An empty Inspections list leaves it null, and
            // null is returned.
            ManholeInspection manholeInspectionLatest = null;

            foreach (ManholeInspection manholeInspection in Inspections)
            {
                // The first inspection is always taken as the starting candidate, even if it has
                // no date.
                if (manholeInspectionLatest == null)
                {
                    manholeInspectionLatest = manholeInspection;
                }
                else
                {
                    // A dated candidate is replaced only by a strictly later dated one, while an
                    // undated candidate is replaced by whatever comes next. Example, in list order
                    // undated, day 5, undated, day 3: the undated entry gives way to day 5, and
                    // neither later entry can displace it, so day 5 wins. On equal dates the
                    // earlier entry stays; if none has a date, the last one is returned.
                    if (manholeInspectionLatest.DateInspection != null)
                    {
                        if ((manholeInspection.DateInspection == null) || (manholeInspection.DateInspection <= manholeInspectionLatest.DateInspection))
                        {
                            continue;
                        }
                    }

                    manholeInspectionLatest = manholeInspection;
                }
            }

            return manholeInspectionLatest;
        }

        /// <summary>
        /// Gets the inspection marked as active, if any
        /// </summary>
        /// <returns></returns>
        [CanBeNull]
        public ManholeInspection GetActiveInspection()
        {
            // An inspection whose IsLatest() is true takes precedence over dates; if several are
            // flagged, the first in Inspections order wins.
            ManholeInspection manholeInspectionActive = Inspections.FirstOrDefault(manholeInspection => manholeInspection.IsLatest());

            // No active existing, look for newest inspection
            if (manholeInspectionActive == null)
            {
                // Falls back to the date scan, so the result is null only when the manhole has no
                // inspections at all.
                manholeInspectionActive = GetLatestInspection();
            }

            return manholeInspectionActive;
        }

        /// <summary>
        /// Gets a list of all latest observations of the latest inspection
        /// </summary>
        /// <returns></returns>
        [NotNull]
        public List<Observation> GetActiveObservations()
        {
            // Flattens the observations of every inspection in Inspections and keeps those whose
            // IsLatest flag is set. The anonymous pair carries the inspection along, but only the
            // observation survives the Select. Cast converts each element at run time, so an
            // element of another type would throw. No inspections or no flagged observations give
            // an empty list.
            return Inspections
                .SelectMany(manholeInspection => manholeInspection.ManholeObservations.Cast<ManholeObservation>(),
                    (manholeInspection, manholeObservation) => new { manholeInspection, manholeObservation })
                .Where(e => e.manholeObservation.IsLatest)
                .Select(e => e.manholeObservation)
                .Cast<Observation>()
                .ToList();
        }

        /// <summary>
        /// Assigns an inspection feature to another manhole. If the inspection is active and the other manhole already has active observations, the moved observations are deactivated
        /// </summary>
        /// <param name="inspectionFeature"></param>
        /// <param name="newFeature"></param>
        public void AssignInspection([NotNull] Feature inspectionFeature, [NotNull] Feature newFeature)
        {
            // newFeature is checked first, so when both arguments are null the exception names
            // newFeature.
            if (newFeature == null)
            {
                throw new ArgumentNullException(nameof(newFeature));
            }

            if (inspectionFeature == null)
            {
                throw new ArgumentNullException(nameof(inspectionFeature));
            }

            // Reassigning to this same manhole changes nothing and returns before any lookup or
            // write.
            if (FID == newFeature.FID)
            {
                return;
            }

            bool updateActive = false;

            // Check if this is the active inspection
            Inspection manholeInspection = FeatureItem.GetFeatureItemFromFeature(inspectionFeature) as Inspection;

            // A feature that does not map to an Inspection is ignored silently, and nothing is
            // moved.
            if (manholeInspection == null)
            {
                return;
            }

            // The target is examined only when the moved inspection is flagged as latest. It must
            // then map to a Manhole, or the method returns without changes. When the inspection is
            // not flagged, newFeature is not checked against the manhole type, and the moves below
            // still run.
            if (manholeInspection.IsLatest())
            {
                // Check if an active inspection exists for the new manhole
                Manhole newManhole = UtilityFeatureItem.GetFeatureItemFromFeature(newFeature) as Manhole;

                // Returning here happens before any observation is touched, so no row is changed
                // in this case.
                if (newManhole == null)
                {
                    return;
                }

                // Goes through the target manhole's own Inspections cache, so it reflects the
                // inspections already linked to that manhole before this call.
                if (newManhole.GetActiveObservations().Count > 0)
                {
                    //Existing active observations
                    updateActive = true;
                }
            }

            // 1. Observations
            foreach (IFeatureItem observation in manholeInspection.ManholeObservations)
            {
                // Each item is cast directly to ManholeObservation rather than tested with as.
                ManholeObservation manholeObservation = (ManholeObservation)observation;

                // Observation rows point straight at a manhole, so each one's ManholeFID is
                // rewritten to the target FID regardless of its flag.
                manholeObservation.ManholeFID = newFeature.FID;

                if (updateActive && manholeObservation.IsLatest)
                {
                    // Clears the latest flag only on flagged observations, and only when the
                    // target already had active observations. The target's existing active set
                    // stays flagged, and the moved ones do not.
                    manholeObservation.IsLatest = false;
                }

                // Update runs for every observation in the inspection, one row at a time in
                // collection order, because ManholeFID changed on each.
                manholeObservation.Update();
            }

            //2. Imported Features
            foreach (IFeatureItem observation in ImportedFeatures)
            {
                // Only link rows of this manhole whose InspectionFID matches the moved inspection
                // are redirected. Rows of other inspections stay with this manhole.
                ImportedFeature importedFeature = (ImportedFeature)observation;
                if (importedFeature.InspectionFID == manholeInspection.FID)
                {
                    // The row's FeatureFID is set to the new manhole's FID and written with its
                    // own Update call.
                    importedFeature.FeatureFID = newFeature.FID;
                    importedFeature.Update();
                }
            }
        }

        /// <summary>
        /// Case-sensitive, culture-independent comparison of the wrapped feature's class name with
        /// WW_MANHOLE, overriding the base class check.
        /// </summary>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Static check that can run before a Manhole is constructed. A null feature is logged and
        /// yields false instead of throwing; otherwise the class name must equal WW_MANHOLE
        /// exactly.
        /// </summary>
        public static bool IsValidFeature(Feature feature)
        {
            if (feature == null)
            {
                logger.Debug("argument is null");
                return false;
            }

            // Logged at debug level for each call that gets past the null check, before the
            // comparison is made.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Shared setter for value-type attributes. A present value is boxed and stored; an absent
        /// one stores null, so clearing a property never writes a default such as 0 or false.
        /// Example: Depth = 2.5 stores 2.5, and Depth = null stores null.
        /// </summary>
        private void SetNullableValue<T>(string attributeName, T? value) where T : struct
        {
            Feature.Attributes.Get(attributeName).Value = value.HasValue ? (object)value.Value : null;
        }

        /// <summary>
        /// Reads the attribute once and maps a database null to an empty string; otherwise
        /// ValueString is returned as is.
        /// </summary>
        private string GetTextValue(string attributeName)
        {
            var attribute = Feature.Attributes.Get(attributeName);
            return attribute.IsDBNull ? string.Empty : attribute.ValueString;
        }

        /// <summary>
        /// Null and empty are both written as an empty string, so null is never assigned to the
        /// attribute through this path.
        /// </summary>
        private void SetTextValue(string attributeName, string value)
        {
            Feature.Attributes.Get(attributeName).Value = string.IsNullOrEmpty(value) ? string.Empty : value;
        }

        #endregion

        #region Fields

        /// <summary>
        /// Backing list for Inspections; null means it is not yet loaded. Like every cache field
        /// below, it carries ClearFeatureCacheField, and while it is null the next read queries
        /// again.
        /// </summary>
        [ClearFeatureCacheField]
        private List<ManholeInspection> inspectionList;

        /// <summary>
        /// One cache per child-relation property. Each input/output pair and Covers1/Covers2 have
        /// separate fields, so their results never mix.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<ConstructionPart> collectionConstructionParts;

        [ClearFeatureCacheField]
        private FeatureItemCollection<Cover> collectionCovers1;

        [ClearFeatureCacheField]
        private FeatureItemCollection<Cover> collectionCovers2;

        [ClearFeatureCacheField]
        private FeatureItemCollection<HydDischarge> collectionInputHydDischarges;

        [ClearFeatureCacheField]
        private FeatureItemCollection<HydDischarge> collectionOutputHydDischarges;

        [ClearFeatureCacheField]
        private FeatureItemCollection<HydFreeOutfall> collectionHydFreeOutfalls;

        [ClearFeatureCacheField]
        private FeatureItemCollection<HydManhole> collectionHydManholes;

        [ClearFeatureCacheField]
        private FeatureItemCollection<HydOutfall> collectionInputHydOutfalls;

        [ClearFeatureCacheField]
        private FeatureItemCollection<HydOutfall> collectionOutputHydOutfalls;

        [ClearFeatureCacheField]
        private FeatureItemCollection<HydPump> collectionInputHydPumps;

        [ClearFeatureCacheField]
        private FeatureItemCollection<HydPump> collectionOutputHydPumps;

        [ClearFeatureCacheField]
        private FeatureItemCollection<HydStorageSite> collectionHydStorageSites;

        [ClearFeatureCacheField]
        private FeatureItemCollection<HydValve> collectionInputHydValves;

        [ClearFeatureCacheField]
        private FeatureItemCollection<HydValve> collectionOutputHydValves;

        /// <summary>
        /// Also filled when AssignInspection walks ImportedFeatures, even if nothing had read that
        /// collection before.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<ImportedFeature> collectionImportedFeatures;

        [ClearFeatureCacheField]
        private FeatureItemCollection<Maintenance> collectionMaintenances;

        [ClearFeatureCacheField]
        private FeatureItemCollection<ManholeClassification> collectionManholeClassifications;

        [ClearFeatureCacheField]
        private FeatureItemCollection<ManholeComputation> collectionManholeComputations;

        /// <summary>
        /// Cache for the manhole-keyed observation collection, separate from the per-inspection
        /// observation lists used by AssignInspection.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<ManholeObservation> collectionManholeObservations;

        [ClearFeatureCacheField]
        private FeatureItemCollection<ManholeRehabilitation> collectionManholeRehabilitations;

        [ClearFeatureCacheField]
        private FeatureItemCollection<Marker> collectionMarkers;

        /// <summary>
        /// Last of the child caches; a new child relation needs its own field here, marked the same
        /// way, to be cleared along with the others.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<SubDrainArea> collectionSubDrainAreas;

        #endregion
    }
}
